/*
 * Shows map conquest progress as a bar and a percentage; Start sets the localized caption and
 * calls UpdateValue, which can be called again to refresh.
 */
using UnityEngine;

public class MapProgressBar : MonoBehaviour 
{
	[SerializeField] private UIProgressBar progressBar = null;
	[SerializeField] private UILabel progressPercent = null;
	[SerializeField] private UILabel progressText = null;
	
	[SerializeField] private BrimmedFont brimmedFont = null;
	
	void Start () 
	{
		progressText.text = LocalizationManager.GetText("conquerprogress");
		UpdateValue();
	}

	public void UpdateValue()
	{
		float progressValue = GameModel.Instance.Map.GetUserMapProgress();
		if(progressValue <= 0)			// プログレスバーが0以下の場合、不自然なエフェクトが出てしまう
		{
			progressBar.gameObject.SetActive(false);
		}
		else
		{
			progressBar.gameObject.SetActive(true);
			progressBar.value = progressValue;
		}
		if(brimmedFont != null)
		{
			// Progress is a 0–1 fraction, so 0.1234 shows as "12.34%"; the text is written even
			// when the bar is hidden.
			brimmedFont.text = (progressValue * 100).ToString ("0.00") + "%";
		}
	}
}
