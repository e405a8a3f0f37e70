/// <summary>
/// Base for pixel writers that wrap an inner writer and precompute index ranges from code
/// parameters and a bounds size. The row and single-sample write methods always throw
/// InvalidOperationException unless a subclass overrides them.
/// </summary>
internal abstract class RegionCodec : PixelWriter
{
    private PixelWriter inner;

    protected RegionCodec(PixelWriter inner, BoundsRecord bounds, CodecParameters parameters)
    {
        Inner(inner);
        // First comes from FirstCode and the span length is LastCode - FirstCode. Example:
        // FirstCode 2 and LastCode 10 give First 2, ByteOffset 8 and Length 8.
        int smallDictCodesCount = parameters.GetInfo().FirstCode;
        int largeDictCodesCount = parameters.GetInfo().LastCode;
        First(smallDictCodesCount);
        // Shifting left by 2 multiplies by four, turning an element index into a byte offset for
        // four-byte elements.
        ByteOffset(smallDictCodesCount << 2);
        Length(largeDictCodesCount - smallDictCodesCount);
        // Count keeps the full bounds size, while LastIndex and ByteLast mark the final element
        // and its final byte.
        Count(bounds.Size);
        LastIndex(bounds.Size - 1);
        // A size of 5 gives LastIndex 4 and ByteLast 19; a size of 0 gives -1 for both, and sizes
        // of 2^29 or more overflow the shift.
        ByteLast((bounds.Size << 2) - 1);
    }

    protected PixelWriter Inner()
    {
        return inner;
    }
    
    protected void Inner(PixelWriter value)
    {
        inner = value;
    }

    private int lastIndex;

    protected int LastIndex()
    {
        return this.lastIndex;
    }

    protected void LastIndex(int value)
    {
        this.lastIndex = value;
    }

    private int length;

    protected int Length()
    {
        return this.length;
    }

    protected void Length(int value)
    {
        this.length = value;
    }

    private int first;

    protected int First()
    {
        return this.first;
    }

    protected void First(int value)
    {
        this.first = value;
    }

    private int byteOffset;

    protected int ByteOffset()
    {
        return this.byteOffset;
    }

    protected void ByteOffset(int value)
    {
        this.byteOffset = value;
    }

    private int byteLast;

    protected int ByteLast()
    {
        return this.byteLast;
    }

    protected void ByteLast(int value)
    {
        this.byteLast = value;
    }

    private int count;

    protected int Count()
    {
        return this.count;
    }

    protected void Count(int value)
    {
        this.count = value;
    }

    public override void WriteRow(int x, int y, byte[] data, short[] runs)
    {
        throw new System.InvalidOperationException(StringTable.Get(2013499504));
    }

    public override void WriteSampleByte(int x, int y, int channel, byte value)
    {
        throw new System.InvalidOperationException(StringTable.Get(2013499504));
    }
}
