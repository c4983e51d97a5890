/*
 * Collects vertex, normal, UV and triangle index data in lists and turns them into a Unity Mesh.
 * Callers append to the exposed lists and call AddTriangle, then call CreateMesh.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class MeshBuilder
{
	// Variables
	private readonly List<Vector3> vertices = new List<Vector3>();
	private readonly List<Vector3> normals = new List<Vector3>();
	private readonly List<Vector2> uvs = new List<Vector2>();
	private readonly List<int> indices = new List<int>();

	// Getters / Setters
	public List<Vector3> Vertices
	{
		get { return vertices; }
	}

	public List<Vector3> Normals
	{
		get { return normals; }
	}

	public List<Vector2> UVs
	{
		get { return uvs; }
	}

	// Public methods
	public void AddTriangle(int index0, int index1, int index2)
	{
		indices.Add(index0);
		indices.Add(index1);
		indices.Add(index2);
	}

	public Mesh CreateMesh()
	{
		Mesh mesh = new Mesh
		{
			vertices = vertices.ToArray(),
			triangles = indices.ToArray()
		};

		// Normals and UVs are applied only when there is one per vertex; otherwise they are left
		// off the mesh.
		if (normals.Count == vertices.Count)
		{
			mesh.normals = normals.ToArray();
		}
		if (uvs.Count == vertices.Count)
		{
			mesh.uv = uvs.ToArray();
		}

		mesh.RecalculateBounds();

		return mesh;
	}
}
