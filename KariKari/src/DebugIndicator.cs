/*
 * Draws a debug-build overlay with managed memory, peak memory, the last GC, the allocation rate
 * and FPS. Each OnGUI call samples the GC counters and builds the text, then sizes a box to the
 * number of lines.
 */
using UnityEngine;
using System.Text;

public class DebugIndicator : MonoBehaviour
{
	public bool show = true;
	public bool showGC = true;
	public bool showMalloc = true;
	public bool showFPS = true;
	public bool showInEditor = false;
	public Vector3 position = new Vector3 (10, 10, 0);
	
	private GUIStyle style;
	private GUIStyleState styleState;
	private float scale = 1;

	[SerializeField]
	private Camera camera;

	public void Start ()
	{
		style = new GUIStyle ();
		style.fontSize = (int)(16 * scale);

		styleState = new GUIStyleState ();
		styleState.textColor = Color.white;
		style.normal = styleState;
	}

	private float lastCollect = 0;
	private float lastCollectNum = 0;
	private float delta = 0;
	private float lastDeltaTime = 0;
	private int allocRate = 0;
	private int lastAllocMemory = 0;
	/// <summary>
	/// Starts far in the past, so the first OnGUI takes an allocation sample at once.
	/// </summary>
	private float lastAllocSet = -9999;
	private int allocMem;
	private int collectAlloc = 0;
	private int peakAlloc;

	public void OnGUI ()
	{
		// Draws only when show is set in a debug build; outside play mode it also needs
		// showInEditor.
		if (!show || (!Application.isPlaying && !showInEditor) || !Debug.isDebugBuild) {
			return;
		}

		// A change in the generation-0 collection count marks a GC since the previous call. The
		// code records the time since the last detected GC, that frame's deltaTime, and the memory
		// measured on the previous call, before the collection.
		int collectNum = System.GC.CollectionCount (0);

		if (lastCollectNum != collectNum) {
			lastCollectNum = collectNum;
			delta = Time.realtimeSinceStartup - lastCollect;
			lastCollect = Time.realtimeSinceStartup;
			lastDeltaTime = Time.deltaTime;
			collectAlloc = allocMem;
		}

		// Passing false reads the total without forcing a collection.
		allocMem = (int)System.GC.GetTotalMemory (false);
		peakAlloc = allocMem > peakAlloc ? allocMem : peakAlloc;

		// Samples the growth every 0.3 s. A drop, as after a GC, is ignored, so the rate keeps its
		// last value. Example: 12.0 MB then 12.5 MB shows 0.500MB.
		if (Time.realtimeSinceStartup - lastAllocSet > 0.3f) {
			int diff = allocMem - lastAllocMemory;
			lastAllocMemory = allocMem;
			lastAllocSet = Time.realtimeSinceStartup;

			if (diff >= 0) {
				allocRate = diff;
			}
		}

		StringBuilder text = new StringBuilder ();

		text.Append ("Mem:");
		// Divides by 1000 × 1000, so the figures are decimal megabytes.
		text.Append ((allocMem / (1000f * 1000f)).ToString ("0.000"));
		text.Append ("MB");
		text.Append (" (");
		text.Append ("Peak:");
		text.Append ((peakAlloc / (1000f * 1000f)).ToString ("0.000"));
		text.Append ("MB");
		text.Append (")");
		text.Append ("\n");

		if (showGC) {
			text.Append ("GC:");
			text.Append ((collectAlloc / (1000f * 1000f)).ToString ("0.000"));
			text.Append ("MB");
			text.Append (" ");
			text.Append (delta.ToString ("0.00"));
			text.Append ("s ago\n");
		}

		if (showMalloc) {
			text.Append ("Mem alloc:");
			text.Append ((allocRate / (1000f * 1000f)).ToString ("0.000"));
			text.Append ("MB");
			text.Append ("\n");
		}

		if (showFPS) {
			text.Append ("\n" + (1f / Time.deltaTime).ToString ("0.0") +
					" fps (gc timing : " + (1f / lastDeltaTime).ToString ("0.0") + "fps)");
		}

		Vector3 p = position;

		// Height is 20 px per line, the newline count plus one. With every section shown there are
		// 4 newlines, so the box is 100 px tall.
		GUI.Box (new Rect (p.x * scale, p.y * scale, 300 * scale, 20 * (1 + CountChar(text.ToString(), "\n")) * scale), string.Empty);
		GUI.Label (new Rect ((p.x + 10) * scale, p.y * scale, 200 * scale, 400 * scale), text.ToString (), style);
	}

	public static int CountChar (string s, string c)
	{
		// Counts the characters removed, which equals the number of occurrences when c is a single
		// character.
		return s.Length - s.Replace(c, string.Empty).Length;
	}
}
