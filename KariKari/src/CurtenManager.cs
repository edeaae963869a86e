/*
 * Starts one of the two curtains as the opening curtain and changes scene when either curtain
 * reports it has closed.
 */
using UnityEngine;

public class CurtenManager : MonoBehaviour{

		[SerializeField]
		private CurtenBehaviour RightCurten = null;
		[SerializeField]
		private CurtenBehaviour LeftCurten = null;

		private string nextSceneName;	//次のシーン名（ortherをしても遷移先シーンをうまく変えられないので）
		private bool alreadyChangeScene = false;

		// Use this for initialization
		void Start () {
				RightCurten.Initialize(this, false, GameModel.Instance.IsSceneStartLeftOutCurten);
				LeftCurten.Initialize (this, true, !GameModel.Instance.IsSceneStartLeftOutCurten);
		}

		public void SceneChangeByCurtenClose(bool isLeft){

				// After the left curtain closes, the flag makes the next scene's Start slide the
				// right curtain out, and vice versa.
				GameModel.Instance.IsSceneStartLeftOutCurten = isLeft;

				if(string.IsNullOrEmpty(nextSceneName)){

					// Without a scene set by AutoIn, the current scene must be a key of
					// SceneInfoTable, or the lookup throws KeyNotFoundException.
					string nextSceneKey = isLeft?Constants.SceneInfoTable[Application.loadedLevelName].BeforeSceneName
				:Constants.SceneInfoTable[Application.loadedLevelName].NextSceneName;
				SceneManager.GoToScene(nextSceneKey);

				}else{

					SceneManager.GoToScene(nextSceneName);
						nextSceneName = null;
				}

		}

		public void AutoIn(bool isLeft, string nextScene){
			// Only the first call per instance starts a curtain, since nothing here resets the
			// flag.
			if(!alreadyChangeScene){
				CurtenBehaviour curtenBehaviour = isLeft?LeftCurten : RightCurten;

				curtenBehaviour.AutoIn();
				nextSceneName = nextScene;
				alreadyChangeScene = true;

			}
		}
}
