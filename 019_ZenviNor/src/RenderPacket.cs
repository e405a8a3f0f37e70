/// <summary>
/// Bundles geometry, two Vector22 values, two Color3 arrays, a single Color3, a weight array and
/// two SpreadMode values, assigned once in the constructor and returned by getters.
/// </summary>
internal sealed class RenderPacket
{
	private readonly PathGeometry2 geometry;
	private readonly Vector22 primaryBuffer;
	private readonly Vector22 secondaryBuffer;
	/// <summary>
	/// Readonly fixes only the references: the arrays are stored and returned as the same
	/// instances, so element edits by any holder show through everywhere.
	/// </summary>
	private readonly Color3[] indexBytes;
	private readonly Color3 headerByte;
	private readonly Color3[] vertexBytes;
	private readonly float[] weights;
	private readonly SpreadMode firstState;
	private readonly SpreadMode secondState;
	/// <summary>
	/// Parameter order differs from field order: the single Color3 follows weights, and
	/// secondaryBuffer follows it, so check positions when passing arguments.
	/// </summary>
	public RenderPacket(PathGeometry2 geometry, Vector22 primaryBuffer, Color3[] indexBytes, Color3[] vertexBytes, float[] weights, Color3 headerByte, Vector22 secondaryBuffer, SpreadMode firstState, SpreadMode secondState)
	{
		this.geometry = geometry;
		this.primaryBuffer = primaryBuffer;
		this.indexBytes = indexBytes;
		this.headerByte = headerByte;
		this.secondaryBuffer = secondaryBuffer;
		this.vertexBytes = vertexBytes;
		this.weights = weights;
		this.firstState = firstState;
		this.secondState = secondState;
	}
	public PathGeometry2 GetGeometry()
	{
		return geometry;
	}

	public Vector22 GetPrimaryBuffer()
	{
		return primaryBuffer;
	}

	public Vector22 GetSecondaryBuffer()
	{
		return secondaryBuffer;
	}

	public Color3[] GetIndexBytes()
	{
		return indexBytes;
	}

	public Color3 GetHeaderByte()
	{
		return headerByte;
	}

	public Color3[] GetVertexBytes()
	{
		return vertexBytes;
	}

	public float[] GetWeights()
	{
		return weights;
	}

	public SpreadMode GetFirstState()
	{
		return firstState;
	}

	public SpreadMode GetSecondState()
	{
		return secondState;
	}
}
