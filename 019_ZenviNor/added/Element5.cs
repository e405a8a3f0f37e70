/// <summary>
/// Base of the elements of a drawing record tree (nodes, values, primitives).
/// </summary>
internal abstract class Element5
{
}
