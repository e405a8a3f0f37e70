/// <summary>
/// Exposes a vertex count and the vertex at a given index.
/// </summary>
internal interface IVertexSource<T0> {

	int GetVertexCount();

	T0 GetVertex(int index);
}
