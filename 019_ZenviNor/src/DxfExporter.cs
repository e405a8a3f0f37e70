/*
 * Writes a CAD image to a DXF stream. Both Export overloads cast the image and options to the CAD
 * and DXF types, then pass them to WriteDxf. Page size comes only from the CAD rasterization
 * options, and the unit is always inches.
 */
using System.IO;

using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.ImageOptions;

internal sealed partial class DxfExporter : IImageExporter
{
    private void WriteDxf(EldeTix image, Stream stream, DxfOptions options)
    {
        // Only the objects-precision quality setting reaches the writer; the cast throws if
        // VectorRasterizationOptions is not CadRasterizationOptions.
        RasterizationQualityValue vectorQuality = ((CadRasterizationOptions)options.VectorRasterizationOptions).Quality.ObjectsPrecision;
        // The writer gets every setting in its constructor and is then only closed, so those two
        // steps produce the output.
        CadFileWriter context = new CadFileWriter(stream, image, vectorQuality, options.DxfFileFormat,
            options.PrettyFormatting, CodePages.Default);
        context.Close();
    }

    /// <inheritdoc />
    public void Export(Image image, Stream stream, ImageOptionsBase options)
    {
        WriteDxf((EldeTix)image, stream, (DxfOptions)options);
    }

    /// <inheritdoc />
    public void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        // The bounds argument is ignored; the whole image is written, just as in the overload
        // without bounds.
        WriteDxf((EldeTix)image, stream, (DxfOptions)options);
    }

    /// <inheritdoc />
    public SizeF CalculateSize(PageSizingOptions pageSizingOptions, Image image,
        CadRasterizationOptions cadRasterizationOptions, ImageOptionsBase options,
        int wr, IRasterizer wrse, SizeF newSize)
    {
        return new SizeF(cadRasterizationOptions.PageWidth, cadRasterizationOptions.PageHeight);
    }

    /// <inheritdoc />
    public UnitType GetUnitType(ImageOptionsBase options)
    {
        return UnitType.Inch;
    }
}
