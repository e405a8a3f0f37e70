/*
 * Vertex buffer with a count and stride and indexed Vector4 and Vector2 access; Copy yields a
 * VertexDelta, which Append takes by in reference.
 */
using System.Numerics;

internal interface IVertexBuffer
{
	int GetVertexCount();

	int GetStride();

	Vector4 GetVector4(int index);

	Vector2 GetVector2(int index);

	void SetVector4(int index, Vector4 vec);

	void SetVector2(int index, Vector2 vec);

	VertexDelta Copy(IVertexBuffer source);

	void Append(in VertexDelta delta);
}
