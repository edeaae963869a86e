/*
 * Remaps a mesh's UVs into the sub-rectangle uvRect of a texture atlas: u becomes x + u*width and
 * v becomes y + v*height. For example, rect (0.5, 0, 0.5, 0.5) sends (1,1) to (1, 0.5).
 */
using UnityEngine;

public class TextureAtras : MonoBehaviour {

	[SerializeField]
	private Rect uvRect;
	private Vector2[] originalUV;

	void Start () 
	{
		UpdateUV();
	}

	void Update () 
	{
		if (!Application.isPlaying)
		{
			UpdateUV();
		}
	}

	private void UpdateUV()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
	
		if (originalUV == null)
		{
			// The first UVs are kept so every later call maps from them, not from already remapped
			// values.
			originalUV = mesh.uv;
		}

		Vector2[] newUVs = new Vector2[originalUV.Length];
		for (int i = 0; i < newUVs.Length; i++)
		{
			Debug.Log("x,y" + mesh.uv[i].x + "," + mesh.uv[i].y);
			newUVs[i] = new Vector2(uvRect.x + originalUV[i].x * uvRect.width, uvRect.y + originalUV[i].y * uvRect.height);
		}

		mesh.uv = newUVs;
	}


}
