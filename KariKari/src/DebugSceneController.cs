/*
 * Debug screen that mirrors selected game values into NGUI input fields and writes edited values
 * back into GameModel. Start fills the fields from the model. Each action button changes the
 * model, then calls PostProcess, which saves, refreshes every field and shows a localized dialog.
 * The fields therefore always show what the model actually holds after a change. The scene buttons
 * leave without saving.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// デバッグシーンのコントローラ
/// </summary>
public class DebugSceneController : MonoBehaviour {

	[SerializeField]
	private UIInput oneClickFood;

	[SerializeField]
	private UIInput nowKariKari;

	[SerializeField]
	private UIInput maxKariKari;

	[SerializeField]
	private UIInput nekoWeight;

	[SerializeField]
	private UIInput plateSize;

	[SerializeField]
	private UIInput roundSet;

	[SerializeField]
	private UIInput fortuneSpan;

	[SerializeField]
	private UIInput fortuneProbability;

	[SerializeField]
	private UIInput fortuneProbabilityByCombo;

	[SerializeField]
	private DebugFacilityControl[] facilityControls = new DebugFacilityControl[8];

	void Start() {
		GameModel.Instance.HideMobageAdIconList();
		UpdateValues();
	}

	/// <summary>
	/// The order matters. Saving first persists the change, and refreshing next replaces the typed
	/// text with the values the model really stored. Only then is the dialog shown. Help also goes
	/// through here, so it saves too.
	/// </summary>
	private void PostProcess(string dialogTitleKey, string dialogMessageKey)
	{
		GameModel.Instance.Save();

		UpdateValues();

		GameModel.Instance.ShowDialog(LocalizationManager.GetText(dialogTitleKey), LocalizationManager.GetText(dialogMessageKey), new CommonDialog.ButtonInfo(LocalizationManager.Get("close")));
	}

	private void UpdateValues()
	{
		oneClickFood.value = GameModel.Instance.Food.OneClickFood.ToString();
		nowKariKari.value = GameModel.Instance.Food.NowFood.ToString();
		// Weight is shown with three decimals, so 4.25 appears as "4.250".
		nekoWeight.value = GameModel.Instance.Food.NekoWeight.ToString("F3");

		maxKariKari.value = GameModel.Instance.Food.FoodLimit.ToString(); 
		plateSize.value = GameModel.Instance.Plate.GetNowLevel().ToString();

		fortuneSpan.value = GameModel.Instance.User.GetFortuneSpanOurs().ToString();
		fortuneProbability.value = GameModel.Instance.User.GetFortuneProbability().ToString();
		fortuneProbabilityByCombo.value = GameModel.Instance.User.GetFortuneProbabilityByCombo().ToString();
		roundSet.value = GameModel.Instance.Map.GetRound().ToString();
		
		// いずれかの建物のレベルが変化しうるからデータを更新
		for (int i = 0; i < facilityControls.Length; ++i)
		{
			facilityControls[i].UpdateLevelText();
		}
	}

	/// <summary>
	/// サブミットボタン、各フィールドの値をゲームに反映
	/// </summary>
	public void SubmitForm()
	{
		// An empty field leaves that value unchanged. Text that is not a number makes Convert or
		// float.Parse throw, which stops the method. Fields handled above it are already applied
		// in memory, but PostProcess is not reached, so nothing is saved and the fields are not
		// refreshed.
		if (!string.IsNullOrEmpty(oneClickFood.value)) 
		{
			GameModel.Instance.Food.OneClickFood = Convert.ToInt32(oneClickFood.value);
		}
		
		if (!string.IsNullOrEmpty(nowKariKari.value)) 
		{
			GameModel.Instance.Food.SetSpecificFoodValue(Convert.ToUInt64(nowKariKari.value));
		}

		if (!string.IsNullOrEmpty(nekoWeight.value)) 
		{
			float weight = float.Parse(nekoWeight.value);
			// The typed weight is absolute, but AddNekoWeight takes a change, so the difference is
			// passed: a current 4.250 and a typed 5 add 0.75.
			float deltaWeight = weight- GameModel.Instance.Food.NekoWeight; // ワイトの加減量
			GameModel.Instance.MyNeko.AddNekoWeight(deltaWeight);
		}

		if (!string.IsNullOrEmpty(maxKariKari.value)) 
		{
			GameModel.Instance.Food.UpdateFoodLimit(Convert.ToUInt64(maxKariKari.value));
		}
		
		if (!string.IsNullOrEmpty(plateSize.value)) 
		{
			GameModel.Instance.Plate.SetSpecificLevel(Convert.ToInt32(plateSize.value));
		}

		if (!string.IsNullOrEmpty(fortuneSpan.value))
		{
			GameModel.Instance.User.SetFortuneSpanOurs(Convert.ToSingle(fortuneSpan.value));
		}

		if (!string.IsNullOrEmpty(fortuneProbability.value))
		{
			GameModel.Instance.User.SetFortuneProbability(Convert.ToSingle(fortuneProbability.value));
		}

		if (!string.IsNullOrEmpty(fortuneProbabilityByCombo.value))
		{
			GameModel.Instance.User.SetFortuneProbabilityByCombo(Convert.ToSingle(fortuneProbabilityByCombo.value));
		}

		if (!string.IsNullOrEmpty(roundSet.value))
		{
			GameModel.Instance.Map.SetRoundNumber(Convert.ToInt32(roundSet.value));
		}

		// 続行
		PostProcess("debug_savedtitle", "debug_savedmessage");
	}

	public void ResetConquer()
	{
		GameModel.Instance.Map.ResetArea();

		PostProcess("debug_mapprogress", "debug_mapreset");
	}

	public void HalfConquer()
	{
		GameModel.Instance.Map.OccupyHalfAreas();

		PostProcess("debug_mapprogress", "debug_maphalf");
	}

	public void AlmostClear()
	{
		GameModel.Instance.Map.OccupyAlmostAllAreas();

		PostProcess("debug_mapprogress", "debug_mapalmost");
	}

	public void Help()
	{
		PostProcess("debug_helptitle", "debug_helpmessage");
	}

	public void ToNameSettingScene()
	{
		// Scene buttons do not save, so typed values that were not submitted are dropped.
		SceneManager.GoToScene("NameSettingScene");
	}

	public void ToKariKariScene()
	{
		SceneManager.GoToScene("KariKariScene");
	}

	public void ToMapScene()
	{
		SceneManager.GoToScene("MapScene");
	}

	public void ResetData()
	{
		// Wipes PlayerPrefs and the save file in the temporary cache folder, then builds new user
		// data. PostProcess then saves that fresh data and reloads the fields. File.Delete does
		// not throw when the file is missing.
		PlayerPrefs.DeleteAll();
		
		// セーブデータを削除
		string savePath = Application.temporaryCachePath + "/save.dat";
		File.Delete(savePath);
		GameModel.Instance.CreateUserData();

		PostProcess("debug_datareset", "debug_diddatareset");
	}
}
