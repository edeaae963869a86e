// Stand-in for NGUI's UIRoot and UICamera: touches reach objects as OnPress(bool)/OnClick/OnDoubleClick messages, or
// fallThrough when they hit nothing. Press and DoubleClick are the host's touches.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;

	// Host API: a tap on `go` (null: on nothing).
	public static void Press(GameObject go)
	{
		if (go == null) go = fallThrough;
		if (go == null) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// Host API: two quick taps on `go`; the second also sends OnDoubleClick.
	public static void DoubleClick(GameObject go)
	{
		Press(go);
		Press(go);
		if (go == null) go = fallThrough;
		if (go != null) go.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
	}
}
