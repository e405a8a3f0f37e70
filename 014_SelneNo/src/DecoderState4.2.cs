/// <summary>
/// Plain mutable state record with public fields and no behavior. The constructor only allocates
/// Sizes and Offsets as two-element arrays; the other references start null, the numbers zero and
/// the flags false until callers assign them.
/// </summary>
internal sealed class DecoderState4
{
    public uint Offset;

    public readonly int[] Sizes;

    public readonly int[] Offsets;

    public uint Length;

    public uint Stride;

    public uint Capacity;

    public uint Flags;

    public uint Checksum;

    public uint Count;

    public uint Limit;

    public DecoderContext Extension;

    public ColorOrderMap Compression;

    public NodeGrid ImageData;

    public LayoutCell Header;

    public short[] Table;

    public bool HasAlpha;

    public bool IsCompressed;

    public bool IsFlipped;

    public bool IsInterlaced;

    public bool IsComplete;

    public DecoderState4()
        : base()
    {
        Sizes = new int[2];
        Offsets = new int[2];
    }
}
