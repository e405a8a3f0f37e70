using SelneNo;
using SelneNo.FileFormats.Psd;

/// <summary>
///     Handles Lab Color format PSD file.
/// </summary>
[Label]
internal sealed class LabColorModel : PsdLayerLoaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LabColorModel"/> class.
    /// </summary>
    /// <param name="saveOptions">The block decoder.</param>
    public LabColorModel(IBlockDecoder saveOptions)
        : base(ColorModes.Lab, 16, saveOptions)
    {

    }

    /// <summary>
    /// No pixel transform is applied for Lab data; the sink discards scanlines.
    /// </summary>
    protected override IPixelTransform CreateDecoder(IColorPalette colorTableRaw)
    {
        return new NullScanlineSink();
    }
}
