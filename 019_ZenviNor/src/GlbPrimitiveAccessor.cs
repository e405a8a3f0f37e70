/*
 * Adapts one GLB mesh primitive to two mesh interfaces. Positions, normals and colours come from
 * vertex accessors looked up by resource-string names. Texture coordinates, the values returned by
 * ReadTangent, and the triangles come from the MeshPrimitiveView instead. Attributes the primitive
 * does not have stay null. Writes through SetVector or SetColor create and fill arrays of their
 * own, and reads then return those arrays.
 */
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB;

#nullable disable
internal sealed class GlbPrimitiveAccessor : VectorMapHelper.IVectorCollection, MeshUtils.IMeshAccessor
{
	private readonly MeshPrimitiveView view;

	internal readonly IReadOnlyList<Vector3> positions;

	private IReadOnlyList<Vector3> normals;

	private IReadOnlyList<Vector4> colors;

	private Vector3[] normalArray;

	private Vector4[] colorArray;

	public GlbPrimitiveAccessor(MeshPrimitiveView view, MeshPrimitive primitive)
	{
		this.view = view;
		// A missing accessor gives null through ?. rather than throwing.
		positions = (primitive.GetVertexAccessor(ResourceStrings2.GetString(-923276895))?.AsVector3Array() as IReadOnlyList<Vector3>);
		normals = (primitive.GetVertexAccessor(ResourceStrings2.GetString(-923359422))?.AsVector3Array() as IReadOnlyList<Vector3>);
		colors = (primitive.GetVertexAccessor(ResourceStrings2.GetString(-923359403))?.AsVector4Array() as IReadOnlyList<Vector4>);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount()
	{
		// A primitive without positions reports 0 vertices.
		return positions?.Count ?? 0;
	}

	public bool HasNormals()
	{
		return normals != null;
	}

	public bool HasColors()
	{
		return colors != null;
	}

	public Vector3 ReadPosition(int index)
	{
		return positions[index];
	}

	/// <summary>
	/// Normals and colours are null when absent, so callers should test HasNormals or HasColors
	/// before calling these.
	/// </summary>
	public Vector3 ReadNormal(int index)
	{
		return normals[index];
	}

	public Vector4 ReadColor(int index)
	{
		return colors[index];
	}

	public Vector2 ReadTexCoord(int index, int set)
	{
		return view.GetTexCoord(index, set);
	}

	public Vector4 ReadTangent(int index, int set)
	{
		return view.GetColor(index, set);
	}

	/// <summary>
	/// Both interfaces enumerate the same triangles from the view.
	/// </summary>
	IEnumerable<TriangleIndex> VectorMapHelper.IVectorCollection.GetItems()
	{
		return view.GetNodes();
	}

	IEnumerable<TriangleIndex> MeshUtils.IMeshAccessor.GetItems()
	{
		return view.GetNodes();
	}

	Vector3 VectorMapHelper.IVectorCollection.GetVector(int index)
	{
		return ReadPosition(index);
	}

	Vector3 MeshUtils.IMeshAccessor.GetVector(int index)
	{
		return ReadPosition(index);
	}

	Vector3 MeshUtils.IMeshAccessor.GetNormal(int index)
	{
		return ReadNormal(index);
	}

	Vector2 MeshUtils.IMeshAccessor.GetTexCoord(int index)
	{
		return ReadTexCoord(index, 0);
	}

	void VectorMapHelper.IVectorCollection.SetVector(int index, Vector3 value)
	{
		// The first write allocates an array sized to the vertex count and makes it the normals
		// list, so ReadNormal then sees the written values. Entries that are never written stay
		// zero.
		if (normals == null)
		{
			Vector3[] array = new Vector3[GetCount()];
			normalArray = array;
			normals = array;
		}
		// If the normals came from the file, normalArray stays null and the written value is
		// dropped.
		if (normalArray != null)
		{
			normalArray[index] = value;
		}
	}

	void MeshUtils.IMeshAccessor.SetColor(int index, Vector4 value)
	{
		// Colours follow the same allocate-on-first-write rule as normals.
		if (colors == null)
		{
			Vector4[] array = new Vector4[GetCount()];
			colorArray = array;
			colors = array;
		}
		if (colorArray != null)
		{
			colorArray[index] = value;
		}
	}
}
