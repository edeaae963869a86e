/*
 * Base behaviour that turns touch or mouse input into three overridable hooks, plus a lazily
 * created generic singleton built on it. HandleTouch does nothing on its own: a subclass must call
 * it every frame and override OnTouchBegan, OnTouchMoved and OnTouchEnded.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourをTouch/MouseのHookとSingletonを取扱えるように拡張したもの
/// </summary>
public class ExtMonoBehaviour : MonoBehaviour {

	private bool isDragging = false;
	
	protected void HandleTouch()
	{
		if( (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) )
		{
			// Only the first touch is read. Phases other than Began, Moved and Ended, such as
			// Stationary or Canceled, call no hook. Both paths give the hooks a z of 10.
			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				Vector3 pos = new Vector3(touch.position.x, touch.position.y, 10);
				switch (touch.phase) {
				case TouchPhase.Began: OnTouchBegan(pos); break;
				case TouchPhase.Moved: OnTouchMoved(pos); break;
				case TouchPhase.Ended: OnTouchEnded(pos); break;
				}
			}
		}else 
		{
			Vector3 pos = Input.mousePosition;
			pos.z = 10;
			// isDragging emulates touch phases. The press frame calls Began, every later frame
			// while the button is held calls Moved even without movement, and the release frame
			// calls Ended.
			if( !isDragging  && Input.GetMouseButtonDown( 0 ) ) 
			{
				isDragging = true;
				OnTouchBegan( pos );
			}else if( isDragging && Input.GetMouseButtonUp( 0 ) )
			{
				isDragging = false;
				OnTouchEnded( pos );
			}else if( isDragging )
			{
				OnTouchMoved( pos );
			}
		}
	}
	
	protected virtual void OnTouchBegan( Vector3 vec ) {}
	protected virtual void OnTouchMoved( Vector3 vec ) {}
	protected virtual void OnTouchEnded( Vector3 vec ) {}
}


/// <summary>
/// シングルトン
/// </summary>
public class SingletonExtMonoBehaviour<T> : ExtMonoBehaviour where T : MonoBehaviour {
	
	private static T instance;
	
	public static T Instance {
		get{
			// The result is cached after the first lookup, and an instance already in the scene is
			// preferred. Otherwise a new holder object is created and kept across scene loads. A
			// found instance keeps its own lifetime.
			if( instance == null )
			{
				instance = (T)FindObjectOfType( typeof (T) );
				if( instance == null )
				{
					GameObject instanceHolder = new GameObject( "SingletonHolder_" + typeof(T) );
					instance = (T)instanceHolder.AddComponent( typeof(T) );
					DontDestroyOnLoad(instanceHolder);
				}
			}
			return instance;
		}
	}
}
