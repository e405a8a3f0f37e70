/// <summary>
/// Key material with an integer tag, whose data may hold at most 255 bytes; longer data throws
/// ArgumentException.
/// </summary>
internal sealed class LengthLimitedBytes : KeyMaterial6
{
    private readonly int tag;

    public LengthLimitedBytes(byte[] data, int tag) : base(data)
    {
        if (data.Length > 255)
            throw new System.ArgumentException(StringTable.cgza(1246148349));
        this.tag = tag;
    }

    public int Tag()
    {
        return tag;
    }
}
