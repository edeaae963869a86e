/*
 * Switches scenes one at a time through a singleton that runs the async load as a coroutine.
 * GoToScene logs the change, wraps the name in a SimpleSceneModel and starts the load. A static
 * flag blocks further requests until loading reaches full progress, after which the next BGM
 * starts. CurrentSceneModel holds the last requested scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーン遷移を司る
/// </summary>
public class SceneManager : SingletonExtMonoBehaviour<SceneManager> {

	private static bool inTransition = false;
	private static SceneModel currentSceneModel;
	
	
	/// <summary>
	/// 現在のシーンのモデルを返却する
	/// </summary>
	/// <value>
	/// The current scene model.
	/// </value>
	public static SceneModel CurrentSceneModel {
		get { return currentSceneModel; }
		set { currentSceneModel = value; }
	}
	
	/// <summary>
	/// シーンを遷移する
	/// </summary>
	/// <param name="nextSceneName">
	/// 遷移先のシーン名
	/// </param>
	public static void GoToScene (string nextSceneName) {
		// Logged before the transition check, so a request rejected below is still logged.
		GameModel.Instance.LogSceneChangeAnalytics(nextSceneName);
		SimpleSceneModel sceneModel = new SimpleSceneModel(nextSceneName);
		GoToScene(sceneModel);
	}
	
	/// <summary>
	/// シーンモデルからシーンを遷移する
	/// </summary>
	/// <param name="sceneModel">
	/// 遷移先のシーンモデル
	/// </param>
	private static void GoToScene (SceneModel sceneModel) {
		
		SceneManager instance = SceneManager.Instance;
		
		// A request made while a load is running throws instead of being queued.
		if(instance != null && inTransition == true)
		{
			throw new Exception("Scene transition already taking place");
		}
		
		inTransition = true;
		currentSceneModel = sceneModel;
		instance.StartCoroutine(instance.StartSceneLoading(currentSceneModel.SceneName()));
	}
	
	/// <summary>
	/// Starts the scene loading.
	/// </summary>
	/// <returns>
	/// The scene loading.
	/// </returns>
	/// <param name='nextSceneName'>
	/// Next scene name.
	/// </param>
	IEnumerator StartSceneLoading (string nextSceneName) {
		
		AsyncOperation nextSceneOperation = Application.LoadLevelAsync(nextSceneName);
		nextSceneOperation.priority = 0;
		
		// Polls once per frame until the load reports 1.0.
		while(nextSceneOperation.progress < 1.0f)
		{
			yield return 0;
		}

		FinishTransition();
	}
	
	/// <summary>
	/// Finishs the transition.
	/// </summary>
	private static void FinishTransition() {
		inTransition = false;
		AudioManager.Instance.PlayNextBGM();
	}
}
