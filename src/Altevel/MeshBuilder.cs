/*
 * Creates a four-vertex, two-triangle quad in the XY plane at z 0, centred on anchor, with UVs
 * scaled by uvStep.
 */
using UnityEngine;

namespace Altevel
{
	public static class MeshBuilder
	{
		public static Mesh BuildQuad(Vector2 size, Vector2 anchor, Vector2 uvStep)
		{
			float halfWidth = size.x / 2f,
				  halfHeight = size.y / 2f;
			// For example, size (4,2) with anchor (1,0) spans x from -1 to 3 and y from -1 to 1.
			Vector3[] vertices =
			{
				new Vector3(-halfWidth + anchor.x,  -halfHeight + anchor.y, 0f),
				new Vector3(halfWidth + anchor.x,  -halfHeight + anchor.y, 0f),
				new Vector3(halfWidth + anchor.x,  halfHeight + anchor.y, 0f),
				new Vector3(-halfWidth + anchor.x,  halfHeight + anchor.y, 0f)
			};
			// UVs are reversed on both axes: the bottom-left vertex gets uvStep and the top-right
			// vertex gets zero.
			Vector2[] uvs =
			{
				uvStep,
				new Vector2(0f, uvStep.y),
				Vector2.zero,
				new Vector2(uvStep.x, 0f)
			};
			int[] triangles =
			{
				0, 1, 2,
				0, 2, 3
			};
			Mesh mesh = new Mesh
			{
				vertices = vertices,
				uv = uvs,
				triangles = triangles
			};
			mesh.Optimize();
			return mesh;
		}
	}
}
