internal sealed partial class CompressionPreset
{
    public BlockKind Kind;
    public int Width;
    public int MaxChain;
    public int MaxLazy;
    public int NiceLength;

    /// <summary>
    /// Indexed by level 0–9. Level 0 is the stored kind with all limits zero, levels 1–3 use the
    /// fast kind and levels 4–9 the slow kind. For example, level 6 gives width 8, lazy 16, nice
    /// length 128 and chain 128.
    /// </summary>
    private static readonly CompressionPreset[] Presets = new CompressionPreset[]
    {
        new CompressionPreset(0, 0, 0, 0, BlockKind.Stored),
        new CompressionPreset(4, 4, 8, 4, BlockKind.Fast),
        new CompressionPreset(4, 5, 16, 8, BlockKind.Fast),
        new CompressionPreset(4, 6, 32, 32, BlockKind.Fast),
        new CompressionPreset(4, 4, 16, 16, BlockKind.Slow),
        new CompressionPreset(8, 16, 32, 32, BlockKind.Slow),
        new CompressionPreset(8, 16, 128, 128, BlockKind.Slow),
        new CompressionPreset(8, 32, 128, 256, BlockKind.Slow),
        new CompressionPreset(32, 128, 258, 1024, BlockKind.Slow),
        new CompressionPreset(32, 258, 258, 4096, BlockKind.Slow)
    };

    /// <summary>
    /// The parameter order (width, lazy, nice length, chain, kind) differs from the field order, so
    /// the table rows above must be read in this order.
    /// </summary>
    private CompressionPreset(int width, int maxLazy, int niceLength, int maxChain, BlockKind kind)
    {
        Width = width;
        MaxLazy = maxLazy;
        NiceLength = niceLength;
        MaxChain = maxChain;
        Kind = kind;
    }

    public static CompressionPreset GetPreset(int level)
    {
        // A level outside 0–9 throws IndexOutOfRangeException.
        return Presets[level];
    }
}
