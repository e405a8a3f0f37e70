namespace SelneNo.FileFormats.Emf.EmfPlus.Consts
{
    /// <summary>
    /// How the points of an EMF+ path are stored: R (CompressedValuesArePresent) run-length compressed types, U1FormatPoints 16-bit integer points, U2FormatPoints relative points, as the EMF+ format gives them.
    /// </summary>
    [System.Flags]
    public enum EmfPlusPathPointFlags
    {
        U2FormatPoints = 0x0800,
        R = 0x1000,
        CompressedValuesArePresent = 0x1000,
        U1FormatPoints = 0x4000
    }
}
