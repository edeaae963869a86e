/*
 * Gives one camera its own fog. The global RenderSettings fog flag and color are saved and
 * overridden just before it renders and restored right after, so other cameras keep the scene fog.
 */
using UnityEngine;

[RequireComponent( typeof(Camera) )]
[ExecuteInEditMode]
public class CameraFogSetting : MonoBehaviour {

	[SerializeField]
	private bool fogEnabled = true;

	[SerializeField]
	private Color fogColor = Color.gray;

	private bool previousFogEnabled;
	private Color previousFogColor;

	void OnPreRender()
	{
		previousFogEnabled = RenderSettings.fog;
		RenderSettings.fog = fogEnabled;
		previousFogColor = RenderSettings.fogColor;
		RenderSettings.fogColor = fogColor;
	}

	void OnPostRender()
	{
		RenderSettings.fog = previousFogEnabled;
		RenderSettings.fogColor = previousFogColor;
	}
}
