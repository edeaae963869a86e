/*
 * Draws the food pile as a top sprite over a stretchable bottom sprite whose height follows how
 * full the food store is. Initialize places the pile from the screen and background aspect ratios
 * and fixes the height range once; UpdateMountKariKari recomputes the height every frame.
 */
using UnityEngine;

public class MountKariKari : MonoBehaviour 
{
	private const float sizeUpRate = 0.5f;

	[SerializeField] private UIWidget background = null;
	[SerializeField] private UISprite top = null;
	[SerializeField] private UISprite bottom = null;

	[SerializeField] private float maxHeightRateInBG = 0f;
	[SerializeField] private float minHeightRateInBG = 0f;
	[SerializeField] private int bottomTopCrossHeight = 0;
	
	private int minBottomHeight = 0;
	private int maxBottomHeight = 0;

	public void Initialize()
	{
		float bgRate = (float)Screen.height / (float)Screen.width;
		float viewRate = KRCameraController.BASE_HEIGHT / KRCameraController.BASE_WIDTH;
		// Screens wider than the base view are treated as having the base view's height-to-width
		// ratio.
		if(bgRate < viewRate)
		{
			bgRate = viewRate;
		}
	
		float backgroundRate = (float)background.height / (float)background.width;
		// The background height is scaled by the screen-to-background aspect ratio, and half of
		// that, minus the overlap, sets the pile's vertical position.
		float bottomPos = background.height * (bgRate / backgroundRate);
		
		transform.localPosition = new Vector3(0.0f, (-bottomPos*sizeUpRate) - bottomTopCrossHeight, 0.0f);
		UpdateMaxBottomHeight();
		UpdateWidth();
		UpdateHeight();
	}

	public void UpdateMountKariKari()
	{
		UpdateHeight();
	}

	private void UpdateWidth()
	{
		top.width = background.width;
		bottom.width = background.width +100;
	}

	private void UpdateMaxBottomHeight()
	{
		maxBottomHeight = (int)(background.height * maxHeightRateInBG);
		minBottomHeight = (int)(background.height * minHeightRateInBG);
	}

	/// <summary>
	/// The bottom sprite sits at the overlap plus the height, and the top sprite sits at the
	/// height, so both rise together.
	/// </summary>
	private void SetHeight(int height)
	{
		float bottomPosY = bottomTopCrossHeight + height;
		bottom.transform.localPosition = new Vector3(0.0f, bottomPosY, 0.0f);
		bottom.height = height;
		
		top.transform.localPosition = new Vector3(0.0f, height, 0.0f);
	}

	private void UpdateHeight()
	{
		ulong foodLimit = GameModel.Instance.Food.FoodLimit;
		ulong food = GameModel.Instance.Food.NowFood;
		float normalizedFood = (float)food/(float)foodLimit;
		// The square root lifts the pile faster when it is nearly empty: food 25 with limit 100
		// gives 0.25, then 0.5, so a 100–300 range gives height 200.
		normalizedFood = Mathf.Pow(normalizedFood, 0.5f);
		normalizedFood = Mathf.Clamp(normalizedFood, 0f, 1f);
		
		int height = (int)((maxBottomHeight-minBottomHeight) * normalizedFood) + minBottomHeight;
		
		SetHeight(height);
	}
}
