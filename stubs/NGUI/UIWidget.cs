// Stand-in for NGUI's widgets: UIWidget (size, depth, colour, pivot, world corners), UILabel, UISprite, UI2DSprite and UIPanel (alpha).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	// Bottom-left, top-left, top-right, bottom-right, placed around the pivot and turned into world space.
	public Vector3[] worldCorners
	{
		get
		{
			int p = (int)pivot;
			float x0 = -(p % 3) * 0.5f * width;
			float y0 = -(2 - p / 3) * 0.5f * height;
			float x1 = x0 + width, y1 = y0 + height;
			return new Vector3[] {
				transform.TransformPoint(new Vector3(x0, y0, 0)),
				transform.TransformPoint(new Vector3(x0, y1, 0)),
				transform.TransformPoint(new Vector3(x1, y1, 0)),
				transform.TransformPoint(new Vector3(x1, y0, 0)) };
		}
	}
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public string text = "";
	public int fontSize = 16;
	public Overflow overflowMethod;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
