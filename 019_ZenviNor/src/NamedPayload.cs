/// <summary>
/// Read-only holder that ties a label and a raw byte payload to a raster-bounds owner. The array is
/// stored as passed, so the caller and this object share it.
/// </summary>
internal sealed class NamedPayload
{
    private readonly string label;

    private readonly RasterBounds owner;

    private readonly byte[] payload;

    internal NamedPayload(string label, RasterBounds owner, byte[] payload)
    {
        this.label = label;
        this.owner = owner;
        this.payload = payload;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal RasterBounds GetOwner()
    {
        return owner;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }
}
