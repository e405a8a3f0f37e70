using System;
using System.IO;
using SelneNo;
using SelneNo.Masking.Options;

/// <summary>
/// Clusters pixels for masking, weighting each by its gray level.
/// </summary>
internal sealed class PaletteQuantizer : ColorClusterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteQuantizer"/> class.
    /// </summary>
    /// <param name="image">An image to processing. An scource image.</param>
    /// <param name="options">The masking options.</param>
    public PaletteQuantizer(RasterImage image, MaskingOptions options)
        : base(image, options, true)
    {
    }
    /// <summary>
    /// Writes the contents to the stream.
    /// </summary>
    /// <param name="writer">The binary writer to write to.</param>
    public override void WriteTo(BinaryWriter writer)
    {
        // Writing is not supported; any call throws.
        throw new NotSupportedException(ResourceStrings.GetString(1652232403));
    }
    /// <summary>
    /// Gets the weight of the pixel.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel.</param>
    /// <param name="y">The y-coordinate of the pixel.</param>
    /// <returns>The gray scale value of the given pixel.</returns>
    protected override double GetPointWeight(int x, int y)
    {
        // Weight is the pixel's gray-scale value, so brighter pixels weigh more.
        return ColorGrayScaleConverter.ToGrayScale(Color.FromArgb(GetArgbPixel(x, y)));
    }
}
