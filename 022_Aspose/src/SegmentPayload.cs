/// <summary>
/// Bundle of two byte arrays, a compression flag, an owner and an index. All are set at
/// construction and exposed through getters. The arrays are returned as the same references that
/// were stored, so changes made through a getter's result affect every holder of this payload.
/// </summary>
internal sealed class SegmentPayload
{
    private readonly byte[] primaryBytes;

    private readonly byte[] secondaryBytes;

    private readonly bool isCompressed;

    private readonly ImageDataOwner owner;

    private readonly int index;

    public SegmentPayload(byte[] primaryBytes, byte[] secondaryBytes, bool isCompressed, ImageDataOwner owner, int index)
    {
        this.primaryBytes = primaryBytes;
        this.secondaryBytes = secondaryBytes;
        this.isCompressed = isCompressed;
        this.owner = owner;
        this.index = index;
    }

    public byte[] GetPrimaryBytes()
    {
        return this.primaryBytes;
    }

    public byte[] GetSecondaryBytes()
    {
        return this.secondaryBytes;
    }

    public bool CheckCompressed()
    {
        return this.isCompressed;
    }

    internal ImageDataOwner GetOwner()
    {
        return this.owner;
    }

    internal int GetIndex()
    {
        return this.index;
    }
}
