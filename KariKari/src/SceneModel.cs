/*
 * A scene change target is anything that can report a scene name. SimpleSceneModel returns the
 * name it was built with, which is all SceneManager reads.
 */
using UnityEngine;
using KariKari;


/// <summary>
/// シーン遷移のモデルの抽象クラス
/// </summary>
public abstract class SceneModel {
	public abstract string SceneName();
}


/// <summary>
/// シンプルに名前だけで遷移モデルを定義しているクラス
/// </summary>
public class SimpleSceneModel : SceneModel {
	
	private string sceneName;
	
	public SimpleSceneModel (string sceneName) {
		this.sceneName = sceneName;
	}
	
	public override string SceneName() {
		return sceneName;
	}
}
