internal sealed partial class CodecDescriptor
{
    public CodecDescriptor.CodecKind kind;
    public int goodLength;
    public int secondaryBits;
    public int maxLazy;
    public int niceLength;

    /// <summary>
    /// Ten fixed entries looked up by position through GetByIndex; each row lists its numbers in
    /// constructor order, so new CodecDescriptor(4, 5, 16, 8, ...) has goodLength 4, maxLazy 5,
    /// niceLength 16 and secondaryBits 8.
    /// </summary>
    private static readonly CodecDescriptor[] descriptors = new CodecDescriptor[]{
        new CodecDescriptor(0, 0, 0, 0, CodecKind.Unknown),
        new CodecDescriptor(4, 4, 8, 4, CodecKind.Exchange),
        new CodecDescriptor(4, 5, 16, 8, CodecKind.Exchange),
        new CodecDescriptor(4, 6, 32, 32, CodecKind.Exchange),
        new CodecDescriptor(4, 4, 16, 16, CodecKind.Palette),
        new CodecDescriptor(8, 16, 32, 32, CodecKind.Palette),
        new CodecDescriptor(8, 16, 128, 128, CodecKind.Palette),
        new CodecDescriptor(8, 32, 128, 256, CodecKind.Palette),
        new CodecDescriptor(32, 128, 258, 1024, CodecKind.Palette),
        new CodecDescriptor(32, 258, 258, 4096, CodecKind.Palette)
    };

    /// <summary>
    /// The parameter order differs from the field declaration order, so edits to the table must
    /// follow this signature.
    /// </summary>
    private CodecDescriptor(int goodLength, int maxLazy, int niceLength, int secondaryBits, CodecKind kind)
    {
        this.goodLength = goodLength;
        this.maxLazy = maxLazy;
        this.niceLength = niceLength;
        this.secondaryBits = secondaryBits;
        this.kind = kind;
    }

    /// <summary>
    /// No range check: indices outside 0 to 9 throw IndexOutOfRangeException, and every caller
    /// receives the same shared instance with public mutable fields.
    /// </summary>
    public static CodecDescriptor GetByIndex(int index)
    {
        return CodecDescriptor.descriptors[index];
    }
}
