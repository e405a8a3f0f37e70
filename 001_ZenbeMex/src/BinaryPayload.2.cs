/// <summary>
/// Holds a descriptor, a length, a required data array and an optional extra array. GetData hands
/// out only a copy of the data array, while the descriptor, length and extra array come back
/// exactly as stored.
/// </summary>
internal sealed class BinaryPayload : BinaryItemBase
{
    private readonly byte[] extraData;
    private readonly byte[] data;
    private readonly ByteBuffer6 descriptor;
    private readonly int length;

    public BinaryPayload(ByteBuffer6 descriptor, int length, byte[] data)
        : this(descriptor, length, data, (byte[]) null)
    {
    }

    public BinaryPayload(ByteBuffer6 descriptor, int length, byte[] data, byte[] extraData)
    {
        // Only data is checked. Length is kept as given and is never compared with data.Length,
        // and extraData may be null.
        if (data == null) throw new System.ArgumentNullException(StringTable.GetString(1246152119));
        this.descriptor = descriptor;
        this.data = data;
        this.length = length;
        this.extraData = extraData;
    }

    public ByteBuffer6 GetDescriptor()
    {
        return descriptor;
    }

    public int GetLength()
    {
        return length;
    }

    public byte[] GetExtraData()
    {
        return extraData;
    }

    public byte[] GetData()
    {
        // Clone returns a new array, so a caller that edits the returned bytes leaves the
        // payload's own data unchanged.
        return (byte[]) data.Clone();
    }
}
