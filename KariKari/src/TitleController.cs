/*
 * Sets up the title screen. The start button goes to the naming scene on first play and to the
 * main scene otherwise, and debug builds get an extra data reset button.
 */
using System.IO;
using UnityEngine;

public class TitleController : MonoBehaviour {
	[SerializeField]
	UIRoot uiRoot;
	
	[SerializeField]
	GameObject uiButtonPrefab;
	
	[SerializeField]
	UIButton GameStartButton;
	
	void Start () {
		if (Debug.isDebugBuild){
			GameObject obj = (GameObject)Instantiate(uiButtonPrefab);
			obj.transform.parent = uiRoot.transform;
			obj.transform.localScale = new Vector3(1,1,1);
			
			obj.transform.localPosition = new Vector3(-90, 220, 0);
			UIButton button = obj.GetComponent<UIButton>();
			// Reset clears all PlayerPrefs, deletes save.dat from the temporary cache folder, then
			// creates fresh user data.
			button.onClick.Add(new EventDelegate(delegate() {
				PlayerPrefs.DeleteAll ();
				
				File.Delete (Application.temporaryCachePath + "/save.dat");
				GameModel.Instance.CreateUserData ();
			}));
			
			UISprite buttonSprite = obj.GetComponent<UISprite>();
			buttonSprite.width = 100;
			buttonSprite.height = 50;
			
			UILabel label = obj.GetComponentInChildren<UILabel>();
			label.text = GameModel.Instance.GetText("datareset");
			label.fontSize = 15;
		}
		
		GameStartButton.onClick.Add(new EventDelegate(delegate() {
					
			if (GameModel.Instance.IsFirstPlay)
			{
				SceneManager.GoToScene ("NameSettingScene");
			}
			else
			{
				SceneManager.GoToScene ("KariKariScene");
			}
		}));

		GameStartButton.GetComponentInChildren<UILabel>().text = LocalizationManager.GetText("gameStart");
	}
}
