/*
 * Presents an IMeshData<T0> as a vertex source and vector store. Positions come from each vertex's
 * view transform. Normals and tangents come from the vertex when its getter succeeds, otherwise
 * from arrays filled by SetVector and SetColor.
 */
using System.Collections.Generic;
using System.Numerics;

internal sealed class MeshVertexSource<T0> : VectorUtil.IVectorStore, MeshBuilder.IMeshSource
{
	private readonly IMeshData<T0> mesh;

	private Vector3[] normals;

	private Vector4[] tangents;

	public MeshVertexSource(IMeshData<T0> a)
	{
		mesh = a;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount()
	{
		return mesh.Vertices.Count;
	}

	public IEnumerable<TriangleIndex> GetParts()
	{
		return mesh.GetTexCoords();
	}

	public Vector3 GetPosition(int a)
	{
		return mesh.Vertices[a].GetViewTransform().GetPosition();
	}

	public Vector3 GetNormal(int a)
	{
		if (!mesh.Vertices[a].GetViewTransform().__n402f40b9a820399b29d1888d(out var b))
		{
			// This fallback depends on SetVector having run for the mesh; slots never set read as
			// Vector3.Zero.
			return normals[a];
		}
		return b;
	}

	public Vector4 GetTangent(int a)
	{
		if (!mesh.Vertices[a].GetViewTransform().__n3a5784dd2a92e9a33a42c08a(out var a2))
		{
			return tangents[a];
		}
		return a2;
	}

	public Vector2 GetTexCoord(int a)
	{
		IVertexBuffer uvList = mesh.Vertices[a].GetCamera();
		if (uvList.GetStride() <= 0)
		{
			return Vector2.Zero;
		}
		return uvList.GetVector2(0);
	}

	public void SetVector(int a, Vector3 b)
	{
		if (normals == null)
		{
			// Allocated on first write, sized to the vertex count at that moment.
			normals = new Vector3[GetCount()];
		}
		normals[a] = b;
	}

	public void SetColor(int a, Vector4 b)
	{
		if (tangents == null)
		{
			tangents = new Vector4[GetCount()];
		}
		tangents[a] = b;
	}
}
