/// <summary>
/// Exposes a named node whose name, tag, depth and children come straight from four readonly
/// fields; the depth is the material identifier field.
/// </summary>
internal sealed class PathGroup<T> : INamedNode<T>
    where T : class
{
    private readonly string _pseudoId;
    private readonly object _refImage;
    private readonly int _materialId;
    private readonly MeshBlock<T>[] _parts;

    public string GetName()
    {
        return this._pseudoId;
    }

    public object GetTag()
    {
        return this._refImage;
    }

    public int GetDepth()
    {
        return this._materialId;
    }

    public System.Collections.Generic.IReadOnlyList<IGenericProvider<T>> GetChildren()
    {
        return this._parts;
    }
}
