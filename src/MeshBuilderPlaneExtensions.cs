/*
 * Fills a MeshBuilder with a flat grid of (columns + 1) * (rows + 1) vertices spanning -0.5 to 0.5
 * on X and Z, with two triangles per cell. It returns the mesh with normals computed by Unity.
 */
using UnityEngine;

public static class MeshBuilderPlaneExtensions
{
	public static Mesh BuildQuad(this MeshBuilder meshBuilder, int rows = 1, int columns = 1)
	{
		for (int x = 0; x <= columns; x++)
		{
			float xPos = (float)x / columns - 0.5f;
			float uvX = 1.0f / columns * x;

			for (int z = 0; z <= rows; z++)
			{
				float zPos = (float)z / rows - 0.5f;
				float uvZ = 1.0f / rows * z;
				Vector3 position = new Vector3(zPos, 0, xPos);
				Vector2 uv = new Vector2(uvZ, uvX);
				bool buildTriangles = x > 0 && z > 0;
				meshBuilder.BuildQuadForGrid(position, uv, buildTriangles, rows + 1);
			}
		}

		var mesh = meshBuilder.CreateMesh();
		mesh.RecalculateNormals();
		return mesh;
	}

	private static void BuildQuadForGrid(this MeshBuilder meshBuilder, Vector3 position, Vector2 uv, 
		bool buildTriangles, int vertsPerRow)
	{
		meshBuilder.Vertices.Add(position);
		meshBuilder.UVs.Add(uv);

		if (buildTriangles)
		{
			int baseIndex = meshBuilder.Vertices.Count - 1;

			int index0 = baseIndex;
			int index1 = baseIndex - 1;
			// Vertices are added column by column, rows + 1 per column, so subtracting vertsPerRow
			// steps back one column. For a 1 by 1 grid at vertex 3, this gives triangles (3, 1, 2)
			// and (1, 0, 2).
			int index2 = baseIndex - vertsPerRow;
			int index3 = baseIndex - vertsPerRow - 1;

			meshBuilder.AddTriangle(index0, index2, index1);
			meshBuilder.AddTriangle(index2, index3, index1);
		}
	}
}
