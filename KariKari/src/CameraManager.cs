/*
 * Pans a camera from drag input with momentum and keeps it inside a scalable rectangle. Each
 * UpdateCamera call does nothing while locked. Otherwise a drag sets the move force and Move
 * applies one step: it shifts the camera by a tenth of the remaining force, decays the force once
 * the finger is up, and clamps the position to AvailableMoveRect. IsMoveEnd is true only on the
 * frame the momentum runs out. MoveCameraPosition and StopCamera start and stop iTween moves that
 * skip this clamp.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour
{
	/// <summary>
	/// インプットクラス
	/// </summary>
	[SerializeField]
	public InputProxy Input;
	
    // ターゲットのカメラ
    [SerializeField]
    private Camera targetCamera;
    
    /// <summary>
    /// カメラが移動できる範囲
    /// </summary>
    [SerializeField]
    private Rect availableMoveRect;

    /// <summary>
    /// Scales every component, position included, by moveRectScale; example: x -10 and width 20 at
    /// scale 0.433 give x about -4.33 and width about 8.67. Assigned values are ignored by the
    /// setter.
    /// </summary>
    private Rect AvailableMoveRect
    {
        get
        {
            Rect rect = new Rect(availableMoveRect);
            rect.x *= moveRectScale;
            rect.y *= moveRectScale;
            rect.width *= moveRectScale;
            rect.height *= moveRectScale;
            return rect;
        }
        set { }
    }

    /// <summary>
    /// カメラのポジション
    /// </summary>
    public Vector3 CameraPosition
    {
        get { return targetCamera.transform.position; }
    }

    /// <summary>
    /// カメラ移動が終了しているか
    /// </summary>
    public bool IsMoveEnd { get; private set; }

    /// <summary>
    /// カメラのロック
    /// </summary>
    private bool _isLock = false;

    [HideInInspector]
    public float moveRectScale = 1.0f;

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        CameraMoveForce = Vector3.zero;
        IsMoveEnd = false;
    }
        
    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateCamera()
    {
        // Cleared each frame so IsMoveEnd lasts one frame. While locked, the force is kept but not
        // applied, so momentum resumes on unlock.
        IsMoveEnd = false;

        // ロック中は更新しない
        if (_isLock)
        {
			return;
        }

        switch (Input.State)
        {
			case InputProxy.InputState.Drag:
				Drag();
				break;
        }
        Move();
    }

    // カメラのロック
    public void LockCamera(bool isLock)
    {
        _isLock = isLock;
    }

    /// <summary>
    /// カメラが動いたか
    /// </summary>
    /// <returns>動いたらTrue</returns>
    public bool IsMove()
    {
        if (!_isLock && Input.IsMove())
        {
            return true;
        }

        return false;
    }

    //----------------------------------------------------------------
    private Vector3 CameraMoveForce = Vector3.zero;

    /// <summary>
    /// ドラッグ処理
    /// </summary>
    private void Drag()
    {
        // Overwritten on every drag frame rather than accumulated.
        CameraMoveForce = Input.InputVector * 0.02f;
    }
    /// <summary>
    /// 移動
    /// </summary>
    private void Move()
    {
        // 移動用のパラメーターが０の時は更新しない
        if (CameraMoveForce == Vector3.zero)
        {
            return;
        }

        // 移動パラメーターが最低ラインになったら処理をしない
        if (CameraMoveForce.sqrMagnitude <= 0.00005f)
        {
            // A force shorter than about 0.007 counts as stopped.
            IsMoveEnd = true;
            CameraMoveForce = Vector3.zero;
            return;
        }

        //移動　移動した分減算していく
        Vector3 force = CameraMoveForce * 0.1f;
        // Subtracted, so the camera moves opposite to the input vector. Example after release: a
        // force of 1.0 moves 0.1 and leaves 0.9, then 0.72 after the 0.8 decay.
        targetCamera.transform.position -= force;
        CameraMoveForce -= force;

        //ドラッグしている場合は、指を話すまで減衰しない
        if (Input.State != InputProxy.InputState.Drag)
        {
            CameraMoveForce = CameraMoveForce * 0.8f;
        }

        //範囲外に行かないようにする
        CameraPositionAdjustment();
    }

    /// <summary>
    /// 位置補正
    /// </summary>
    private void CameraPositionAdjustment()
    {
        float x = targetCamera.transform.localPosition.x;
        float y = targetCamera.transform.localPosition.y;

        if (AvailableMoveRect.xMin > x)
        {
            x = AvailableMoveRect.xMin;
        }
        if (AvailableMoveRect.xMax < x)
        {
            x = AvailableMoveRect.xMax;
        }
        if (AvailableMoveRect.yMin > y)
        {
            y = AvailableMoveRect.yMin;
        }
        if (AvailableMoveRect.yMax < y)
        {
            y = AvailableMoveRect.yMax;
        }

        // Reads and writes localPosition and forces z to 0, while Move changes the world position.
        targetCamera.transform.localPosition = new Vector3(x, y, 0);
    }

    /// <summary>
    /// カメラの位置を移動する
    /// </summary>
    /// <param name="position">カメラの移動先位置（補正後、range外は指定できない）</param>
    /// <param name="delay">移動開始までの時間</param>
    /// <param name="time">移動にかかる時間</param>
    public void MoveCameraPosition(Vector3 position, float delay, float time)
    {
        // Only x and y are tweened, in local space with an easeOutSine curve; the target is not
        // clamped here.
        Hashtable table = new Hashtable();
        table.Add("x", position.x);
        table.Add("y", position.y);
        table.Add("delay", delay);
        table.Add("time", time);
        table.Add("islocal", true);
        table.Add("easetype", iTween.EaseType.easeOutSine);
        iTween.MoveTo(targetCamera.gameObject, table);
    }

    /// <summary>
    /// カメラの動きを止める
    /// </summary>
    public void StopCamera()
    {
        iTween.Stop(targetCamera.gameObject);
    }
}
