/// <summary>
/// Shared numeric constants, plus static fields that are not readonly and so can be reassigned at
/// run time for every user.
/// </summary>
internal sealed class ImageLimits {
    public ImageLimits() {
    }
    public static readonly int GridSize = 33;
    /// <summary>
    /// Declared after GridSize on purpose, because static initializers run in textual order; this
    /// gives 3 × 33 − 2 = 97.
    /// </summary>
    public static readonly int PaddedGridSize = 3 * ImageLimits.GridSize - 2;
    public static readonly int MaxDimension = 1000;
    public static readonly double InchesPerMeter = 39.3701;
    public static uint DefaultLevel = 10u;
    public static uint MaxLevel = 10u;
    public static long MaxBufferBytes = 1048576L;
    public static uint MinLevel = 1u;
    public static uint TileSize = 8192u;
    public static uint MaxIterations = 10u;
    public static uint[] SampleBitsTable = new[] { 2u, 4u, 4u, 8u };
    public static uint HeaderLength = 19u;
}
