/// <summary>
/// Holds a fixed table of ten parameter sets, picked by index through Get. Index 0 is all zeros
/// with Mode.None, and any index outside 0 to 9 throws IndexOutOfRangeException.
/// </summary>
internal sealed class CompressionLevel2
{
    public CompressionLevel2.Mode mode;

    public int level;

    public int rows;

    public int columns;

    public int size;

    private static readonly CompressionLevel2[] levels = new[] {
        new CompressionLevel2(0, 0, 0, 0, CompressionLevel2.Mode.None),
        new CompressionLevel2(4, 4, 8, 4, CompressionLevel2.Mode.Primary),
        new CompressionLevel2(4, 5, 16, 8, CompressionLevel2.Mode.Primary),
        new CompressionLevel2(4, 6, 32, 32, CompressionLevel2.Mode.Primary),
        new CompressionLevel2(4, 4, 16, 16, CompressionLevel2.Mode.Secondary),
        new CompressionLevel2(8, 16, 32, 32, CompressionLevel2.Mode.Secondary),
        new CompressionLevel2(8, 16, 128, 128, CompressionLevel2.Mode.Secondary),
        new CompressionLevel2(8, 32, 128, 256, CompressionLevel2.Mode.Secondary),
        new CompressionLevel2(32, 128, 258, 1024, CompressionLevel2.Mode.Secondary),
        new CompressionLevel2(32, 258, 258, 4096, CompressionLevel2.Mode.Secondary)
    };

    /// <summary>
    /// Parameters come in the order level, columns, size, rows, mode, which differs from the field
    /// order. Entry 1 therefore has level 4, columns 4, size 8 and rows 4.
    /// </summary>
    private CompressionLevel2(int level, int columns, int size, int rows, Mode mode)
    {
        this.level = level;
        this.columns = columns;
        this.size = size;
        this.rows = rows;
        this.mode = mode;
    }

    /// <summary>
    /// Get returns the shared instance, and its fields are public and writable, so a change made by
    /// one caller is seen by every later caller.
    /// </summary>
    public static CompressionLevel2 Get(int index)
    {
        return levels[index];
    }

    public enum Mode
    {
        None = 0,
        Primary,
        Secondary
    }
}
