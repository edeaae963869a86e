// Stand-in for NGUI's UITable: Reposition stacks the active children from the top down, each as tall as its tallest
// widget, with `padding` around each.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public Vector2 padding = Vector2.zero;

	public void Reposition()
	{
		float y = 0f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float h = 0f;
			foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
				h = Mathf.Max(h, w.height * w.transform.localScale.y);
			child.localPosition = new Vector3(padding.x, y - padding.y, child.localPosition.z);
			y -= h + padding.y * 2f;
		}
	}
}
