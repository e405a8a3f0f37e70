/// <summary>
/// Shared default values.
/// </summary>
internal static class DefaultValues
{
    /// <summary>
    /// Matrix with 0.001 on the diagonal and zero translation. DecoderState9.GetTransform returns
    /// it when no transform is set. These fields are public static and not readonly, so assigning a
    /// new object to one changes the default for all later readers.
    /// </summary>
    public static AffineMatrix3 DefaultMatrix = new AffineMatrix3(new double[] { 0.001, 0d, 0d, 0.001, 0d, 0d });
    public static BoundsBox DefaultRect = new BoundsBox(0d, 0d, 0d, 0d);
    /// <summary>
    /// Zero-length arrays that every user shares. Having no elements, their contents cannot change.
    /// </summary>
    public static double[] EmptyDoubles = new double[0];
    public static int[] EmptySelection = new int[0];
    public static int[] EmptyIndices = new int[0];
    public static int[] EmptyOffsets = new int[0];
    public static int[] EmptyLengths = new int[0];
    public static int[] EmptyMarks = new int[0];
    public static int[] EmptyCodes = new int[0];
    public static int[] EmptyFlags = new int[0];
}
