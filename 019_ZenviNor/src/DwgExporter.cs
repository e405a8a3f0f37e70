/*
 * Exports EldeTix images with DwgOptions. Both Export overloads cast their arguments and go
 * through ExportDrawing, which hands the stream to EldeTixLoader.Load. The page size is copied
 * from the rasterization options, and the unit is always inches.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.ImageOptions;

internal sealed partial class DwgExporter : IImageExporter
{
    private void ExportDrawing(
        EldeTix image, 
        Stream stream, 
        DwgOptions options)
    {
        // The same stream is passed both directly and wrapped in a StreamContainer; Load may
        // return null, so Close is only called on a real result.
        ICloseable loader = EldeTixLoader.Load(stream, new StreamContainer(stream), image, CodePages.Default, string.Empty);
        if (loader != null)
        {
            loader.Close();
        }
    }

    public void Export(
        Image image, 
        Stream stream, 
        ImageOptionsBase options)
    {
        // These casts throw InvalidCastException when the image is not an EldeTix or the options
        // are not DwgOptions.
        ExportDrawing((EldeTix)image, stream, (DwgOptions)options);
    }

    public void Export(
        Image image, 
        Stream stream, 
        ImageOptionsBase options, 
        Rectangle bounds)
    {
        ExportDrawing((EldeTix)image, stream, (DwgOptions)options);
    }

    public SizeF CalculateSize(
        PageSizingOptions sizingOptions, 
        Image image, 
        CadRasterizationOptions rasterizationOptions, 
        ImageOptionsBase options, 
        int pageIndex, 
        IRasterizer rasterizer, 
        SizeF size)
    {
        return new SizeF(rasterizationOptions.PageWidth, rasterizationOptions.PageHeight);
    }

    public UnitType GetUnitType(ImageOptionsBase options)
    {
        return UnitType.Inch;
    }
}
