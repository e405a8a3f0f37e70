/// <summary>
/// Represent a band with its bounds, quantization step and precincts.
/// </summary>
internal sealed class BandDescriptor
{
    /// <summary>
    /// Indicate the left bound of the band.
    /// </summary>
    public int LeftBound { get; set; }

    /// <summary>
    /// Indicate the right bound of the band.
    /// </summary>
    public int RightBound { get; set; }

    /// <summary>
    /// Indicate the top bound of the band.
    /// </summary>
    public int TopBound { get; set; }

    /// <summary>
    /// Indicate the bottom bound of the band.
    /// </summary>
    public int BottomBound { get; set; }

    /// <summary>
    /// Indicate the band number.
    /// </summary>
    public uint BandNumber { get; set; }

    /// <summary>
    /// Indicate the number of bands per step.
    /// </summary>
    public int NumberBandsPerStep { get; set; }

    /// <summary>
    /// Quantization step size.
    /// </summary>
    public float StepSize { get; set; }

    /// <summary>
    /// Precincts of the band.
    /// </summary>
    public CodeBlockInfo[] Precincts { get; set; }

    /// <summary>
    /// Size of the precincts data.
    /// </summary>
    public uint PrecinctsDataSize { get; set; }
}
