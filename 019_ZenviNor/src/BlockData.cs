/// <summary>
/// Holds four arrays (vertices, edges, faces and a byte payload) behind plain accessors, and
/// compares and hashes instances by array contents, not by array references.
/// </summary>
internal sealed class BlockData
{
	private DualIndexKey[] vertices;
	private EdgeKey[] edges;
	private CompositeKey7[] faces;
	private byte[] payload;

	internal DualIndexKey[] GetVertices()
	{
		return vertices;
	}

	internal void SetVertices(DualIndexKey[] value)
	{
		vertices = value;
	}

	internal EdgeKey[] GetEdges()
	{
		return edges;
	}

	internal void SetEdges(EdgeKey[] value)
	{
		edges = value;
	}

	internal CompositeKey7[] GetFaces()
	{
		return faces;
	}

	internal void SetFaces(CompositeKey7[] value)
	{
		faces = value;
	}

	internal byte[] GetPayload()
	{
		return payload;
	}

	internal void SetPayload(byte[] value)
	{
		payload = value;
	}

	/// <summary>
	/// Compares the four arrays in a fixed order through TextLayout2.ArraysEqual and stops at the
	/// first pair that differs; other must not be null, which Equals ensures before calling.
	/// </summary>
	protected bool EqualsCore(BlockData other)
	{
		return TextLayout2.ArraysEqual<DualIndexKey>(vertices, other.vertices)
			&& TextLayout2.ArraysEqual<EdgeKey>(edges, other.edges)
			&& TextLayout2.ArraysEqual<CompositeKey7>(faces, other.faces)
			&& TextLayout2.ArraysEqual<byte>(payload, other.payload);
	}

	public override bool Equals(object comparedObj)
	{
		if (comparedObj == null)
			return false;

		if (ReferenceEquals(this, comparedObj))
			return true;

		// An exact runtime type match is required, so an object of any other type is never equal,
		// even if it holds the same arrays.
		if (comparedObj.GetType() != GetType())
			return false;

		return EqualsCore((BlockData)comparedObj);
	}

	public override int GetHashCode()
	{
		// The hash uses array contents, matching the equality comparison.
		int hash = ArrayHelper.GetArrayHashCode(vertices);
		// Each step multiplies the running hash by 397 before XORing in the next array's hash, so
		// swapping the contents of two fields changes the result.
		hash = hash * 397 ^ ArrayHelper.GetArrayHashCode(edges);
		hash = hash * 397 ^ ArrayHelper.GetArrayHashCode(faces);
		hash = hash * 397 ^ ArrayHelper.GetArrayHashCode(payload);
		return hash;
	}
}
