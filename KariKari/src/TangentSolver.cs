/*
 * Computes per-vertex tangents for a mesh from its triangles, UVs and normals, and writes them to
 * mesh.tangents. Both methods follow the same steps. Each triangle yields one direction along
 * increasing U and one along increasing V, and both are summed into each of its vertices. Each
 * summed U direction is then made perpendicular to the normal and normalized, and w records
 * handedness as +1 or -1. CalculateMeshTangents copies the arrays once and uses OrthoNormalize;
 * Solve reads through the mesh properties and projects by hand.
 */
using UnityEngine;

internal class TangentSolver
{
	public static void Solve (Mesh mesh)
	{
		// Expects uv and normals with one entry per vertex, and three triangle indices per
		// triangle.
		int[] triangles = mesh.triangles;
		int triangleCount = triangles.Length;
		int vertexCount = mesh.vertices.Length;
		
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];
		Vector4[] tangents = new Vector4[vertexCount];
		
		for (long a = 0; a < triangleCount; a += 3) {
			// trianglesから3つ取り出す
			long i1 = triangles [a + 0];
			long i2 = triangles [a + 1];
			long i3 = triangles [a + 2];
			
			Vector3 v1 = mesh.vertices [i1];
			Vector3 v2 = mesh.vertices [i2];
			Vector3 v3 = mesh.vertices [i3];
				
			Vector2 uv1 = mesh.uv [i1];	
			Vector2 uv2 = mesh.uv [i2];
			Vector2 uv3 = mesh.uv [i3];	
			
			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;
			
			float s1 = uv2.x - uv1.x;
			float s2 = uv3.x - uv1.x;
			float t1 = uv2.y - uv1.y;
			float t2 = uv3.y - uv1.y;
			
			// r is one over the determinant of the UV edge matrix. For example, positions (0,0,0),
			// (1,0,0), (0,1,0) with UVs (0,0), (1,0), (0,1) give s1 = t2 = 1 and s2 = t1 = 0. So r
			// = 1, sdir = (1,0,0) and tdir = (0,1,0).
			float r = 1.0F / (s1 * t2 - s2 * t1);
			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
			
			// Shared vertices sum the directions of every triangle they belong to; normalization
			// below removes the length.
			tan1 [i1] += sdir;
			tan1 [i2] += sdir;
			tan1 [i3] += sdir;
				
			tan2 [i1] += tdir;
			tan2 [i2] += tdir;
			tan2 [i3] += tdir;
		}	
			
		for (long a1 = 0; a1 < vertexCount; a1++) {
			Vector3 n = mesh.normals [a1];
			Vector3 t = tan1 [a1];
			
			// Removes the part of t along n and normalizes. A vertex used by no triangle keeps a
			// zero sum and gets a zero tangent.
			Vector3 tmp = (t - n * Vector3.Dot(n, t)).normalized; 
			tangents [a1] = new Vector4(tmp.x, tmp.y, tmp.z);
				
			// w is -1 when the V direction points opposite to n × tangent, otherwise +1. With
			// normal (0,0,1), the example above gives n × t = (0,1,0), a dot product of 1, and w =
			// +1.
			tangents [a1].w = (Vector3.Dot (Vector3.Cross (n, t), tan2 [a1]) < 0.0f) ? -1.0f : 1.0f;
		}
		
		mesh.tangents = tangents;
	}

	public static void CalculateMeshTangents(Mesh mesh)
	{
		//speed up math by copying the mesh arrays
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = mesh.uv;
		Vector3[] normals = mesh.normals;
		
		//variable definitions
		int triangleCount = triangles.Length;
		int vertexCount = vertices.Length;
		
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];
		
		Vector4[] tangents = new Vector4[vertexCount];
		
		for (long a = 0; a < triangleCount; a += 3)
		{
			long i1 = triangles[a + 0];
			long i2 = triangles[a + 1];
			long i3 = triangles[a + 2];
			
			Vector3 v1 = vertices[i1];
			Vector3 v2 = vertices[i2];
			Vector3 v3 = vertices[i3];
			
			Vector2 w1 = uv[i1];
			Vector2 w2 = uv[i2];
			Vector2 w3 = uv[i3];
			
			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;
			
			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;
			
			float r = 1.0f / (s1 * t2 - s2 * t1);
			
			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
			
			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;
			
			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;
		}
		
		for (long a = 0; a < vertexCount; a++)
		{
			Vector3 n = normals[a];
			Vector3 t = tan1[a];
			
			// Normalizes n and makes t a unit vector perpendicular to it, matching the manual
			// projection in Solve.
			Vector3.OrthoNormalize(ref n, ref t);
			tangents[a].x = t.x;
			tangents[a].y = t.y;
			tangents[a].z = t.z;
			tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
		}
		
		mesh.tangents = tangents;
	}
}
