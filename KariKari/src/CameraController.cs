/*
 * Fits a camera laid out for a 640x960 portrait screen to the device screen, once, in Awake. Awake
 * stores the screen's height/width ratio in a static field. It then either narrows the viewport
 * for black bars or enlarges the view for taller screens, and sets a static Scale from base units
 * to screen pixels. Finally it pushes the header, footer and edge objects outward by the static
 * offset methods so they sit at the real screen edges. Other code reads AspectRatio, Scale and the
 * offsets after that Awake has run.
 */
using UnityEngine;

/// <summary>
/// カメラコントローラ
/// </summary>
[RequireComponent( typeof(Camera) )]
public class CameraController : ExtMonoBehaviour {
	
	/// <summary>
	/// カメラ画角調整モード
	/// </summary>
	public enum ClipMode
	{
		PaddingWithBlack,	// アスペクト比が基準と違う端末の上下もしくは左右に黒色を塗る
		StaticLayout,		// アスペクト比が基準と違う端末上は上下もしくは左右にレイアウトを調整する
	}
	
	/// <summary>
	/// 基準となる画面横サイズ
	/// </summary>
	public static float BASE_WIDTH           = 640f;
	/// <summary>
	/// 基準となる画面縦サイズ
	/// </summary>
	public static float BASE_HEIGHT          = 960f;
	/// <summary>
	/// 端末画面のアスペクト比
	/// </summary>
	private static float aspectRatio         = BASE_HEIGHT/BASE_WIDTH;
	/// <summary>
	/// 現在のスケール倍率
	/// </summary>
	private static float scale               = 1;
	
	/// <summary>
	/// Until an Awake runs, the ratio equals the base 1.5 and Scale is 1, so the header and footer
	/// offsets read 0.
	/// </summary>
	public static float AspectRatio {
		get { return aspectRatio; }
	}
	
	public static float Scale {
		get { return scale; }
	}
	
	/// <summary>
	/// Read only in Awake, to choose how a ratio different from 1.5 is handled.
	/// </summary>
	private ClipMode clipMode = ClipMode.StaticLayout;
	
	public Transform[] headerObj;
	public Transform[] footerObj;
	public Transform[] rightEdgeObj;
	public Transform[] leftEdgeObj;
	
	/// <summary>
	/// Field of view in degrees and orthographic size for a 640x960 screen; Awake enlarges them on
	/// taller screens in StaticLayout mode.
	/// </summary>
	public float baesFieldOfView	= 60f;
	public float baseOrthoGraphicSize = 1f;
	
	protected void AdjustHeaderPosition(bool isOrthoGraphic)
	{
		int headerOffset = HeaderOffset();
		if (headerObj != null) {
			
			foreach (Transform transform in headerObj) {
				
				if(isOrthoGraphic)
				{
					transform.localPosition = new Vector3(transform.localPosition.x, 
					                                      transform.localPosition.y + headerOffset,
	                                                      transform.localPosition.z);
				}else 
				{
					// Perspective path: the object is projected to screen space, shifted by the
					// base offset times Scale in screen pixels, and projected back.
					// ScreenToWorldPoint reuses the depth from WorldToScreenPoint, so the distance
					// from the camera is kept. The orthographic path instead adds the offset to
					// local y directly. Each call adds the shift again, so it must run once per
					// Awake.
					Vector3 position =  camera.WorldToScreenPoint(transform.parent.TransformPoint(transform.localPosition));
					position.y += headerOffset * Scale;
					transform.localPosition = transform.parent.InverseTransformPoint(camera.ScreenToWorldPoint(position));
				}
			}
		}		
	}
	
	/// <summary>
	/// Same as the header, but FooterOffset is negative or zero, so footer objects move down.
	/// </summary>
	protected void AdjustFooterPosition(bool isOrthoGraphic)
	{
		int footerOffset = FooterOffset();
		if (footerObj != null) {
			
			foreach (Transform transform in footerObj) {
				if(isOrthoGraphic)
				{
					transform.localPosition = new Vector3( transform.localPosition.x, 
					                                      transform.localPosition.y + footerOffset,
					                                      transform.localPosition.z );
				}else 
				{
					Vector3 position =  camera.WorldToScreenPoint(transform.parent.TransformPoint(transform.localPosition));
					position.y += footerOffset * Scale;
					transform.localPosition = transform.parent.InverseTransformPoint(camera.ScreenToWorldPoint(position));
				}
			}
		}
	}
	
	/// <summary>
	/// Left objects move by LeftOffset, which is negative or zero, so they move leftward. Right
	/// objects move by the positive RightOffset.
	/// </summary>
	protected void AdjustLeftEdgePosition(bool isOrthoGraphic)
	{
		int leftOffset = LeftOffset();
		if (leftEdgeObj != null) {
			
			foreach (Transform transform in leftEdgeObj) {
				if(isOrthoGraphic)
				{
					transform.localPosition = new Vector3( transform.localPosition.x + leftOffset,
					                                      transform.localPosition.y,
					                                      transform.localPosition.z );
				}else 
				{
					Vector3 position =  camera.WorldToScreenPoint(transform.parent.TransformPoint(transform.localPosition));
					position.x += leftOffset * Scale;
					transform.localPosition = transform.parent.InverseTransformPoint(camera.ScreenToWorldPoint(position));
				}
			}
		}
	}
	
	protected void AdjustRightEdgePosition(bool isOrthoGraphic)	
	{
		int rightOffset = RightOffset();
		if (rightEdgeObj != null) {
			foreach (Transform transform in rightEdgeObj) {
				if(isOrthoGraphic)
				{
					transform.localPosition = new Vector3( transform.localPosition.x + rightOffset,
					                                      transform.localPosition.y,
					                                      transform.localPosition.z );
				}else 
				{	
					Vector3 position =  camera.WorldToScreenPoint(transform.parent.TransformPoint(transform.localPosition));
					position.x += rightOffset * Scale;
					transform.localPosition = transform.parent.InverseTransformPoint(camera.ScreenToWorldPoint(position));
				}
			}
		}
	}
	
	protected void AdjustLayoutsForOrthoGraphic()
	{
		// 上部のオブジェクトの位置を調整する
		AdjustHeaderPosition(true);
		// 下部のオブジェクトの位置を調整する
		AdjustFooterPosition(true);
		// 左部のオブジェクトの位置を調整する
		AdjustLeftEdgePosition(true);
		// 右部のオブジェクトの位置を調整する
		AdjustRightEdgePosition(true);		
	}
	
	protected void AdjustLayoutsForPerspective()
	{
		// 上部のオブジェクトの位置を調整する
		AdjustHeaderPosition(false);
		// 下部のオブジェクトの位置を調整する
		AdjustFooterPosition(false);
		// 左部のオブジェクトの位置を調整する
		AdjustLeftEdgePosition(false);
		// 右部のオブジェクトの位置を調整する
		AdjustRightEdgePosition(false);		
	}
	
	
	/// <summary>
	/// 画面アスペクト比
	/// </summary>
	public static float ScreenAspectRatio {
		// Read live from Screen, unlike the stored aspectRatio; it is 1.5 for 640x960.
		get { 
			return (float)Screen.height/(float)Screen.width;
		}
	}
	
	/// <summary>
	/// 基準サイズから見た上部のはみ出し部分の長さを返却する
	/// </summary>
	/// <returns>
	/// 上部のはみ出し長さ
	/// </returns>
	public static int HeaderOffset()
	{
		// relativeAspectRatio is the stored ratio over the base 1.5. Above 1 the screen is taller than the base,
		// and half the extra height goes to each end. For 1080x1920, 1.7778/1.5 = 1.185, and
		// (960*1.185 - 960)/2 truncates to 88. At or below 1 there is no vertical overflow.
		float relativeAspectRatio = aspectRatio / (BASE_HEIGHT/BASE_WIDTH);
		return (relativeAspectRatio <= 1) ? 0 : (int)((BASE_HEIGHT*relativeAspectRatio - BASE_HEIGHT)/2);
	}
	
	/// <summary>
	/// 基準サイズから見た下部のはみ出し部分の長さを返却する
	/// </summary>
	/// <returns>
	/// 下部のはみ出し長さ
	/// </returns>	
	public static int FooterOffset()
	{
		float relativeAspectRatio = aspectRatio / (BASE_HEIGHT/BASE_WIDTH);
		// Mirror of HeaderOffset: -88 in the 1080x1920 example.
		return (relativeAspectRatio <= 1) ? 0 : -(int)((BASE_HEIGHT*relativeAspectRatio - BASE_HEIGHT)/2);
	}
	
	/// <summary>
	/// 基準サイズから見た左部のはみ出し部分の長さを返却する
	/// </summary>
	/// <returns>
	/// 左部はみ出し長さ
	/// </returns>
	public static int LeftOffset()
	{
		float relativeAspectRatio = aspectRatio / (BASE_HEIGHT/BASE_WIDTH);
		// For screens wider than the base, the width matching a 960 base height is 960/ratio, and
		// half the excess sits on each side. 768x1024 has ratio 1.333, 960/1.333 = 720, and (720 -
		// 640)/2 = 40, so this returns -40. The test uses the stored ratio but the width uses the
		// live one. At exactly 1.5 the result is 0.
		return (relativeAspectRatio <= 1) ? -(int)((BASE_HEIGHT/ScreenAspectRatio - BASE_WIDTH)/2) : 0;
	}
	
	/// <summary>
	/// 基準サイズから見た右部のはみ出し部分の長さを返却する
	/// </summary>
	/// <returns>
	/// 右部はみ出し長さ
	/// </returns>	
	public static int RightOffset()
	{
		float relativeAspectRatio = aspectRatio / (BASE_HEIGHT/BASE_WIDTH);
		// Positive counterpart of LeftOffset: +40 for 768x1024.
		return (relativeAspectRatio <= 1) ? (int)((BASE_HEIGHT/ScreenAspectRatio - BASE_WIDTH)/2) : 0;
	}
	
	void Awake () {
		Application.targetFrameRate = 60;
		Camera camera = gameObject.GetComponent<Camera>();
		
		// 端末スクリーンのアスペクト比を求める
		float baseAspectRatio = BASE_HEIGHT/BASE_WIDTH;
		float clipAspectRatio = (float)Screen.height/(float)Screen.width;
		
		camera.fieldOfView = baesFieldOfView;
		camera.orthographicSize = baseOrthoGraphicSize;
		
		// Resets to the full screen first; only PaddingWithBlack narrows it.
		camera.rect = new Rect(0,0,1,1);
		// Must be stored before the adjust calls below, since every offset method reads it.
		aspectRatio = clipAspectRatio;
		
		switch (clipMode) {
		case ClipMode.PaddingWithBlack:
			{
				float calcedAspectRatio;
				
				// Screen wider than base gives a pillarbox: for 768x1024, 1.333/1.5 = 0.889, so
				// the viewport is 0.889 wide starting at x 0.056, and scale = 1024/960 = 1.067.
				// Otherwise a letterbox of height fraction 1.5/ratio is centered, and scale is
				// width/640.
				if (baseAspectRatio > clipAspectRatio) {
					calcedAspectRatio = clipAspectRatio / baseAspectRatio;
					camera.rect = new Rect( (1 - calcedAspectRatio) * 0.5f , 0, calcedAspectRatio, 1);
					scale = Screen.height/BASE_HEIGHT;
				}else {
					calcedAspectRatio = baseAspectRatio / clipAspectRatio;
					camera.rect = new Rect(0, (1- calcedAspectRatio) * 0.5f , 1, calcedAspectRatio);
					scale = Screen.width/BASE_WIDTH;
				}
			}
			break;
		case ClipMode.StaticLayout:
			{
				float calcedAspectRatio = clipAspectRatio / baseAspectRatio;
				
				// A wider screen leaves the camera as is, with scale = height/960. A taller screen
				// enlarges the vertical view by ratio/1.5 so the base width stays visible. For
				// 1080x1920, the orthographic size becomes 1.185 times the base, or the tangent of
				// half the field of view does, giving 68.77 degrees, and scale = 1080/640 = 1.6875.
				if (baseAspectRatio > clipAspectRatio) {
					scale = Screen.height/BASE_HEIGHT;
				}
				else
				{
					if(camera.isOrthoGraphic)
					{
						camera.orthographicSize = baseOrthoGraphicSize * calcedAspectRatio;
					}else 
					{
						camera.fieldOfView = 2f * Mathf.Atan(Mathf.Tan(baesFieldOfView * 0.5f * Mathf.Deg2Rad) * calcedAspectRatio) * Mathf.Rad2Deg;
					}
					scale = Screen.width/BASE_WIDTH;
				}
			}
			break;
		}
		
		// Runs after the camera settings above, because the perspective path projects through the
		// final field of view.
		if(camera.isOrthoGraphic)
		{
			AdjustLayoutsForOrthoGraphic();
		} else
		{
			AdjustLayoutsForPerspective();
		}
		
		Application.targetFrameRate = 60;
	}
}
