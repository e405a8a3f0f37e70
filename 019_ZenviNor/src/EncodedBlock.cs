/// <summary>
/// Immutable holder that pairs two byte arrays with a flag, a PixelKind and a length. The arrays
/// are stored as given, so the caller and the getters share the same instances. Nothing here checks
/// that length matches either array.
/// </summary>
internal sealed class EncodedBlock
{
    private readonly byte[] primaryBytes;
    private readonly byte[] secondaryBytes;
    private readonly bool isFlagged;
    private readonly PixelKind elementKind;
    private readonly int length;

    public EncodedBlock(
        byte[] primaryBytes,
        byte[] secondaryBytes,
        bool isFlagged,
        PixelKind elementKind,
        int length)
    {
        this.primaryBytes = primaryBytes;
        this.secondaryBytes = secondaryBytes;
        this.isFlagged = isFlagged;
        this.elementKind = elementKind;
        this.length = length;
    }

    public byte[] GetPrimaryBytes()
    {
        return this.primaryBytes;
    }

    public byte[] GetSecondaryBytes()
    {
        return this.secondaryBytes;
    }

    public bool GetIsFlagged()
    {
        return this.isFlagged;
    }

    internal PixelKind GetElementKind()
    {
        return this.elementKind;
    }

    internal int GetLength()
    {
        return this.length;
    }
}
