/*
 * A key holding a Vector3 vertex array under KeyKind.Xzy, tagged ChunkTagValue0 unless another tag
 * is given. A null array throws ArgumentNullException; GetVertices returns the stored array
 * itself, and Equals defers to the KeyBase overload.
 */
using System;
using System.Numerics;

internal sealed class VertexGeometry : KeyBase, IEquatable<VertexGeometry>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Vector3[] vertices;

	public VertexGeometry(Vector3[] vertices)
		: this(vertices, ChunkTag.ChunkTagValue0)
	{
	}

	public VertexGeometry(Vector3[] vertices, ChunkTag tag)
		: base(KeyKind.Xzy, tag)
	{
		this.vertices = vertices ?? throw new ArgumentNullException("values");
	}

	public Vector3[] GetVertices()
	{
		return vertices;
	}

	public bool Equals(VertexGeometry other)
	{
		return Equals((KeyBase)other);
	}
}
