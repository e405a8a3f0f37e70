/// <summary>
/// Shared numeric constants. Static fields are initialized in textual order, so BlockSize is
/// already 33 when ExtendedBlockSize becomes 3 × 33 − 2 = 97. Fields without readonly can be
/// reassigned at runtime.
/// </summary>
internal sealed class UnitConstants
{
    public static readonly int BlockSize = 33;
    public static readonly int ExtendedBlockSize = 3 * BlockSize - 2;
    public static readonly int UnitsPerMeter = 1000;
    public static readonly double InchesPerMeter = 39.3701;
    public static uint DefaultSpacing = 10;
    public static uint AlternateSpacing = 10;
    public static long MaxBufferBytes = 1048576L;
    public static uint MinimumWeight = 1U;
    public static uint MaxPixelArea = 8192U;
    public static uint DefaultPadding = 10U;
    public static uint[] LineWidths = new uint[4]
    {
        2U,
        4U,
        4U,
        8U
    };
    public static uint MaxLevelCount = 19U;
}
