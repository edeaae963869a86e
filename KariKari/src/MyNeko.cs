/*
 * Draws and animates the player's cat. Each UpdateMyNeko call swaps sprites and the animator layer
 * when the model's size level changes, rescales and places the root, rolls random idle actions,
 * moves the thought balloon and resizes both triggers. Food landing on the eat trigger is consumed
 * up to the plate's limit and turned into weight, shown by one reused floating text. Taps play an
 * animation and a random cry, at most one cry per 0.3 s window. SetUpNekoComment starts a
 * repeating check that opens the balloon when confidence rises.
 */
using UnityEngine;

public class MyNeko : MonoBehaviour
{
	/// <summary>
	/// With this at 0, the position offset in UpdateMyNekoPosition is always zero and the cat stays
	/// at deployPosition.
	/// </summary>
	private const float scalePositionBaseFronBottomCenter = 0;
	private const float partsScaleBase = 1;
	private const int NumSE = 3;
	private const float minPlayTapAudioInterval = 0.3f;

	[SerializeField] private MyNekoEatTrigger eatTrigger = null;
	[SerializeField] private MyNekoTapTrigger tapTrigger = null;
	[SerializeField] private Animator animator = null;
	[SerializeField] private GameObject chr_myneko_root = null;
	[SerializeField] private GameObject chr_myneko_center = null;
	[SerializeField] private UI2DSprite chr_myneko_body = null;
	[SerializeField] private FontParticle fontParticlePrefab = null;
	private FontParticle weightUpFont = null;
	[SerializeField] private MyNekoThoughtBalloon thoughtBalloon;

	/// <summary>
	/// SetUpNekoComment first runs the comment check after 18 s and then every 10 s.
	/// </summary>
	private float timeToStartTutorialCheck = 18f;
	private float checkTutorialRepeatRate = 10f;
	private float lastCheckNekoWeight;

	[SerializeField] private UI2DSprite eyeObject = null;
	[SerializeField] private UI2DSprite mouthObject = null;

	[SerializeField] private Vector3[] eyePositions = null;	// ネコのCenterからの相対値。パーツの中心を原点とする
	/// <summary>
	/// Indexed by SizeLevel, like the sprite arrays below, so each needs an entry for thin, normal
	/// and fat.
	/// </summary>
	[SerializeField] private Vector3[] eyeScales = null;
	[SerializeField] private Vector3[] mouthPositions = null;
	[SerializeField] private Vector3[] mouthScales = null;

	[SerializeField]
	private Sprite[] bodySprite = null;
	[SerializeField]
	private Sprite[] eyeSprite = null;
	[SerializeField]
	private Sprite[] mouthSprite = null;

	/// <summary>
	/// The numeric value is also the animator layer index and the index into the sprite and part
	/// arrays.
	/// </summary>
	private enum SizeLevel
	{
		thin = 0,
		normal,
		fat,
		numLevel
	}

	/// <summary>
	/// numLevel matches no real level, so the first UpdateSizeLevel always applies sprites and the
	/// layer.
	/// </summary>
	private SizeLevel nowSizeLevel = SizeLevel.numLevel;
	
	/// <summary>
	/// -1 marks a state that has just started; UpdateIdling then records its loop count without
	/// rolling an action.
	/// </summary>
	private int animatorStateLoopTimes = -1;		// Animatorのステート開始からのループ回数
	
	/// <summary>
	/// Any value of 0 or less means the size follows the model's width and height base.
	/// </summary>
	private int fixSizeWidth = -1;
	private int fixSizeHeight = -1;
	private Vector3 deployPosition = new Vector3(0, 0, 0);	// 初期配置場所
	private bool updateTriggerPosition = true;

	private System.Action[] tapAudios = new System.Action[NumSE];
	/// <summary>
	/// Negative means no cry has played yet, so the first tap always plays one.
	/// </summary>
	private float lastPlayTapAudioTime = -1f;

	/// <summary>
	/// Stores the placed position before UpdateMyNeko moves the cat, and subscribes to both
	/// triggers with +=, so each call adds another handler.
	/// </summary>
	public void Initialize(int fixWidth = -1, int fixHeight = -1, bool _updateTriggerPosition = true)
	{
		deployPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		eatTrigger.onEatTrigger += OnEatFood;
		tapTrigger.onTap += OnTap;
		fixSizeWidth = fixWidth;
		fixSizeHeight = fixHeight;
		CreateFontParticle ();
		updateTriggerPosition = _updateTriggerPosition;
		UpdateMyNeko (fixWidth, fixHeight);
		tapAudios[0] = AudioManager.Instance.PlayNekoCry1;
		tapAudios[1] = AudioManager.Instance.PlayNekoCry2;
		tapAudios[2] = AudioManager.Instance.PlayNekoCry3;
	}

	/// <summary>
	/// fixWidth and fixHeight only reach the tap trigger; the sprite's size uses the fixed size
	/// stored by Initialize.
	/// </summary>
	public void UpdateMyNeko(int fixWidth, int fixHeight)
	{
		UpdateSizeLevel();
		UpdateMyNekoSize ();
		UpdateMyNekoPosition ();
		UpdateIdling ();		// 放置行動(待機・機嫌に応じて色々する)
		if(thoughtBalloon)
		{
			thoughtBalloon.UpdateCommentBalloon(GetHeadLocalPosition());
		}
		eatTrigger.UpdatePositionAndSize();
		tapTrigger.UpdateSize(fixWidth, fixHeight, updateTriggerPosition);
	}

	public void SetUpNekoComment()
	{
		// InvokeRepeating finds CheckUpdateNekoComment by its string name.
		InvokeRepeating ("CheckUpdateNekoComment", timeToStartTutorialCheck, checkTutorialRepeatRate);
	}

	/// <summary>
	/// Opens the balloon only when the weight exceeds lastCheckNekoWeight and the confidence level
	/// exceeds the stored previous level; it stores the new level and clears the map-checked flag
	/// first.
	/// </summary>
	public void CheckUpdateNekoComment()
	{
		float nekoWeight = GameModel.Instance.Food.NekoWeight;
		if(nekoWeight > lastCheckNekoWeight)		// 最後にCheckした際より体重が増えていたらチェック開始
		{
			float newConfidenceLevel = GameModel.Instance.User.MyNekoConfidenceLevel();
			if(newConfidenceLevel > GameModel.Instance.User.PreviousConfidenceLevel)		// 自信レベル体重が上がっていたらここのセリフをチェック
			{
				GameModel.Instance.User.PreviousConfidenceLevel = newConfidenceLevel;
				GameModel.Instance.User.StillMapCheckedConfidenceLevel = false;
				if(thoughtBalloon)
				{
					thoughtBalloon.Open(newConfidenceLevel);
				}
			}
		}
	}

	public Vector3 GetHeadLocalPosition()			// ネコの頭の位置取得用。吹き出しに使用
	{
		// Height of the body scaled by the root's y scale; for example, body 200 at scale 1.5 puts
		// the head at 300.
		Vector3 headPosition = new Vector3 (0, chr_myneko_body.height * chr_myneko_root.transform.localScale.y, 0);
		return headPosition;
	}

	private void StartPlayAnimatorState(string stateName)
	{
		animator.Play(stateName);
		animatorStateLoopTimes = -1;
	}


	private void UpdateIdling()
	{
		// Reads the layer whose index is the current size level, which SwitchAnimatorLayer has
		// made the only weighted layer.
		AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo((int)nowSizeLevel);
		int nowAnimatorStateLoopTimes = Mathf.FloorToInt(animatorStateInfo.normalizedTime);			// ループ数をintのループ回数として使う
		int prevAnimatorStateLoopTimes = animatorStateLoopTimes;
		animatorStateLoopTimes = nowAnimatorStateLoopTimes;

		if(animatorStateInfo.IsName("idle"))
		{
			if(prevAnimatorStateLoopTimes >= 0 && nowAnimatorStateLoopTimes - prevAnimatorStateLoopTimes == 1)		// 1ループするごとにチェック。ただしアニメーション開始直後のチェックは除く。
			{
				// Range(0,100) gives 0–99: 40% nothing, 40% blink, 15% yawn with sound, 5% sleep.
				int randomValue = Random.Range(0,100);
				if(randomValue < 40)		// 何もしない
				{
				}
				else if(randomValue < 80)	// 目パチ
				{
					StartPlayAnimatorState("eye_blink");
				}
				else if(randomValue < 95)	// あくび
				{
					StartPlayAnimatorState("yawn");
					AudioManager.Instance.PlayNekoYawn ();
				}
				else if(randomValue < 100) 	// 寝る
				{
					StartPlayAnimatorState("sleep");
				}
			}
		}
		else if(animatorStateInfo.IsName("sleep"))
		{
			if(nowAnimatorStateLoopTimes != prevAnimatorStateLoopTimes && nowAnimatorStateLoopTimes >= 10)  	// 10ループ以上したら起きる確率で寝続ける
			{
				int randomValue = Random.Range(0,100);
				// Only 96–99 pass, so after ten loops each new loop has a 4% chance of waking.
				if(randomValue > 95)
				{
					StartPlayAnimatorState("idle");
				}
			}
		}
		else if(animatorStateInfo.IsName("eye_blink"))
		{
		}
		else if(animatorStateInfo.IsName("yawn"))
		{
		}
	}

	private void OnEatFood(Vector3 worldPosition)		// 乗ったFoodは食べられる。
	{
		// The plate sets the most food one bite may take; ConsumeFoods returns what was actually
		// taken, which may be less.
		ulong maxEatFood = GameModel.Instance.Plate.GetNowEatFoodMax();
		ulong actualEatFood = GameModel.Instance.Food.ConsumeFoods (maxEatFood);
		AddFood (actualEatFood, worldPosition);
		// Restarts the eat animation on layer 0 from its first frame, even if it is already
		// playing.
		animator.Play("eat", 0, 0);

		AudioManager.Instance.PlayNekoEat ();
	}

	private bool CheckPlayTapAudioInterval()
	{
		// True for the first cry or when more than 0.3 s have passed since the last one.
		if(lastPlayTapAudioTime < 0f || Time.time - lastPlayTapAudioTime > minPlayTapAudioInterval)
		{
			return true;
		}
		return false;
	}

	private void UpdatePlayTapAudioTime()
	{
		lastPlayTapAudioTime = Time.time;
	}

	private void OnTap()		// 食べられないFoodとComboのタップも反応する
	{
		animator.Play("tap", 0, 0);

		if(CheckPlayTapAudioInterval())
		{
			// The integer Range excludes its upper bound, so the index is 0, 1 or 2.
			int audioIndex = Random.Range(0, NumSE);
			if(tapAudios[audioIndex] != null)
			{
				tapAudios[audioIndex]();
			}
			UpdatePlayTapAudioTime();
		}
	}

	/// <summary>
	/// Gives the chosen layer weight 1 and every other layer weight 0.
	/// </summary>
	private void SwitchAnimatorLayer(Animator animator, int layer)
	{
		for(int i = 0; i < animator.layerCount; i++)
		{
			float weight = 0.0f;
			if(i == layer)
			{
				weight = 1.0f;
			}
			animator.SetLayerWeight(i, weight);
		}
	}

	/// <summary>
	/// Turns an offset measured from the body's top-left to the part's top-left into one between
	/// centres: offset 10, part 40, body 200 gives 10 + 20 − 100 = −70.
	/// </summary>
	private float CalcPartsOffset(float dataOffset, float srcLength, float baseLength)
	{
		float offset = dataOffset + srcLength * 0.5f * partsScaleBase - baseLength * 0.5f;
		return offset;
	}
	
	private void SetPartsTransfrom(SizeLevel sizeLevel)
	{
		// Eye
		Vector3 eyePos = new Vector3(
			CalcPartsOffset(eyePositions[(int)sizeLevel].x, eyeObject.sprite2D.textureRect.width, chr_myneko_body.sprite2D.textureRect.width) ,
			CalcPartsOffset(eyePositions[(int)sizeLevel].y, eyeObject.sprite2D.textureRect.height, chr_myneko_body.sprite2D.textureRect.height) * (-1.0f) ,
			(0.0f));		// 原点は左上
		eyeObject.transform.localPosition = eyePos;

		eyeObject.transform.localScale = new Vector3 (eyeScales[(int)sizeLevel].x, eyeScales[(int)sizeLevel].y, eyeScales[(int)sizeLevel].z);
		
		// Mouth
		Vector3 mouthPos = new Vector3(
			CalcPartsOffset(mouthPositions[(int)sizeLevel].x, mouthObject.sprite2D.textureRect.width, chr_myneko_body.sprite2D.textureRect.width) ,
			CalcPartsOffset(mouthPositions[(int)sizeLevel].y, mouthObject.sprite2D.textureRect.height, chr_myneko_body.sprite2D.textureRect.height) * (-1.0f) ,
			(0.0f));		// 原点は左上
		mouthObject.transform.localPosition = mouthPos;

		mouthObject.transform.localScale = new Vector3 (mouthScales[(int)sizeLevel].x, mouthScales[(int)sizeLevel].y, mouthScales[(int)sizeLevel].z);
	}

	/// <summary>
	/// The sprites must be assigned before SetPartsTransfrom, which reads the new textures' sizes;
	/// widgets are resized to the texture sizes and the centre is lifted to half the body height.
	/// </summary>
	private void OnChangeSizeLevel(SizeLevel sizeLevel)
	{
		int animatorLayerLevel = (int)sizeLevel;
		SwitchAnimatorLayer(this.animator, animatorLayerLevel);
		int paletteIndex = (int)sizeLevel;

		chr_myneko_body.sprite2D = bodySprite[paletteIndex];
		eyeObject.sprite2D = eyeSprite[paletteIndex];
		mouthObject.sprite2D = mouthSprite[paletteIndex];

		chr_myneko_body.width = (int)chr_myneko_body.sprite2D.textureRect.width;
		chr_myneko_body.height = (int)chr_myneko_body.sprite2D.textureRect.height;
		eyeObject.width = (int)(eyeObject.sprite2D.textureRect.width * partsScaleBase);
		eyeObject.height = (int)(eyeObject.sprite2D.textureRect.height * partsScaleBase);
		mouthObject.width = (int)(mouthObject.sprite2D.textureRect.width * partsScaleBase);
		mouthObject.height = (int)(mouthObject.sprite2D.textureRect.height * partsScaleBase);

		chr_myneko_center.transform.localPosition = new Vector3(0, chr_myneko_body.sprite2D.textureRect.height * 0.5f, 0);

		SetPartsTransfrom(sizeLevel);
	}

	private void UpdateSizeLevel()
	{
		SizeLevel newSizeLevel = (SizeLevel)GameModel.Instance.MyNeko.GetNowSizeLevel();
		if(nowSizeLevel != newSizeLevel)		// 前回のレベルと違うならサイズ更新
		{
			OnChangeSizeLevel(newSizeLevel);
			nowSizeLevel = newSizeLevel;
		}
	}
	
	/// <summary>
	/// The scale is the target size over the body widget's size; a target width of 300 over a body
	/// of 200 gives 1.5. UpdateSizeLevel runs first so the body already matches its texture.
	/// </summary>
	private void UpdateMyNekoSize ()
	{
		int spriteWidth = GameModel.Instance.MyNeko.GetWidthBase();
		int spriteHeight = GameModel.Instance.MyNeko.GetHeightBase();
		int originalWidth = chr_myneko_body.width;
		int originalHeight = chr_myneko_body.height;

		if (0 < fixSizeWidth) {
			spriteWidth = fixSizeWidth;
		}

		if (0 < fixSizeHeight) {
			spriteHeight = fixSizeHeight;
		}

		float scaleX = (float)spriteWidth / (float)originalWidth;
		float scaleY = (float)spriteHeight / (float)originalHeight;
		chr_myneko_root.transform.localScale = new Vector3(scaleX, scaleY, 1.0f);
	}

	private void UpdateMyNekoPosition()
	{
		float originalWidth = chr_myneko_body.width;
		float newSizeWidth = GameModel.Instance.MyNeko.GetWidthBase();
		if (0 < fixSizeWidth) {
			newSizeWidth = fixSizeWidth;
		}
		float positionOffset = (originalWidth - newSizeWidth)* scalePositionBaseFronBottomCenter;

		Vector3 newPosition = new Vector3(deployPosition.x + positionOffset, deployPosition.y, deployPosition.z);
		transform.localPosition = newPosition;
	}

	private float Food2WeightKg(ulong food)
	{
		float nowWeightKg = GameModel.Instance.Food.NekoWeight;
		float exp1 = GameModel.Instance.SmallMaster.GetData().food2MyNekoWeight1;
		float exp2 = GameModel.Instance.SmallMaster.GetData().food2MyNekoWeight2;
		// Weight gained = food × weight^(−exp1) × exp2/1000; food 100, weight 4, exp1 0.5 and exp2
		// 20 give 100 × 0.5 × 0.02 = 1 kg, so a positive exp1 makes a heavier cat gain less per
		// food.
		float weightKg = food * Mathf.Pow( nowWeightKg, exp1 * (-1) ) * (exp2 / 1000);
		return weightKg;
	}

	private void AddFood(ulong food, Vector3 worldPosition)
	{
		float addWeight = Food2WeightKg(food);
		GameModel.Instance.MyNeko.AddNekoWeight(addWeight);
		// The weight is added even at zero, but the tutorial and the floating text need a positive
		// gain.
		if(addWeight > 0)
		{
			GameModel.Instance.ShowTutorial(TutorialScreen.TUTORIAL_KARIKARI_04);
			ShowAddWeight(addWeight, worldPosition);

		}
	}

	/// <summary>
	/// Made once and reused for every bite; the finish callback only hides it.
	/// </summary>
	private void CreateFontParticle()
	{
		if(this.weightUpFont == null)
		{
			this.weightUpFont = Instantiate(this.fontParticlePrefab) as FontParticle;
			if(this.weightUpFont != null)
			{
				this.weightUpFont.SetParent(this.gameObject);
				this.weightUpFont.gameObject.SetActive(false);
				this.weightUpFont.onFinishCallBack = OnAddWeightEnd;
			}
		}
	}

	private void ShowAddWeight(float addWeight, Vector3 worldPosition)
	{
		string brimColor = "[FFFF00]";
		if(this.weightUpFont != null)
		{
			weightUpFont.gameObject.SetActive(true);
			weightUpFont.Initialize(false);
			weightUpFont.ResetBaseColor(new Color(weightUpFont.brimmedFont.color.r, weightUpFont.brimmedFont.color.g, weightUpFont.brimmedFont.color.b, 1f));
			// The NGUI colour tag turns the text yellow, and the gain is shown with three decimals
			// in the localized "kgs" format.
			weightUpFont.brimmedFont.text = brimColor + string.Format(LocalizationManager.GetText ("kgs"), addWeight.ToString("F3"));
			weightUpFont.transform.position = new Vector3(worldPosition.x, worldPosition.y, worldPosition.z);
		}
	}

	private void OnAddWeightEnd()
	{
		if(this.weightUpFont != null)
		{
			this.weightUpFont.gameObject.SetActive(false);
		}
	}
}
