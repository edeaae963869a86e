/*
 * Startup scene: caps the frame rate at 60 and runs the GameModel setup in a fixed order. It then
 * loads save data and opens the naming scene if Load returns false, or the main scene otherwise.
 */
using UnityEngine;

public class _InitializeScene : MonoBehaviour {
	void Start () {
		
		Application.targetFrameRate = 60;
		
		GameModel.Instance.ShowTitleScreen = true;
		GameModel.Instance.SetupAudio();
		GameModel.Instance.LoadMasters();
	GameModel.Instance.InitModels();
	    GameModel.Instance.SetupLocalization();
		
		bool isLoaded = GameModel.Instance.Load ();
		
		if (!isLoaded)
		{
			GameModel.Instance.AutoInCurten (true, "NameSettingScene");
		}
		else
		{
			GameModel.Instance.AutoInCurten (true, "KariKariScene");
		}
	}
}
