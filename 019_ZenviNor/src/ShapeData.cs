/// <summary>
/// Flags, indices and segments of a shape record.
/// </summary>
internal sealed class ShapeData : ShapeRecord5
{
    private ushort flags;
    /// <summary>
    /// The setters store the passed arrays themselves, so the getters return the same instances,
    /// and later changes made through either reference are visible to both.
    /// </summary>
    private ushort[] indices;
    private ShortPoint[] segments;

    internal ushort GetFlags15()
    {
        return this.flags;
    }

    internal void SetFlags(ushort value)
    {
        this.flags = value;
    }

    internal ushort[] GetIndices()
    {
        return this.indices;
    }

    internal void SetIndices(ushort[] value)
    {
        this.indices = value;
    }

    internal ShortPoint[] GetSegments()
    {
        return this.segments;
    }

    internal void SetSegments(ShortPoint[] value)
    {
        this.segments = value;
    }
}
