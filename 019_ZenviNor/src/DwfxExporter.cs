/*
 * Exports an image into a DWFX package. Export creates the package service over the output stream
 * and lets the base rasterizer produce the pages, then finishes the package. Each page callback
 * passes the tolerance to the package service.
 */
using System.IO;

using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class DwfxExporter : RasterizerBase<DwfxOptions>
{
    private DwfxExporter4 packageService;
    /// <summary>
    /// The package service must exist before base.Export runs, because TryRasterizePage uses it.
    /// Finish is called only after every page has been written.
    /// </summary>
    public override void Export(Image imageFormat, Stream stream, ImageOptionsBase rasterizationOption, Rectangle rastrizationScreenRectangle)
    {
        this.packageService = new DwfxExporter4(stream, rasterizationOption as DwfxOptions);
        this.packageService.GetWriter().__nbc4c043c5ebd74eb44181dba(imageFormat.WatermarkGuardService);
        base.Export(imageFormat, stream, rasterizationOption, rastrizationScreenRectangle);
        packageService.Finish();
    }

    /// <summary>
    /// Only Inch is kept as is; every other unit is reported as millimeters.
    /// </summary>
    public override UnitType GetUnitType(ImageOptionsBase option)
    {
        if (option.VectorRasterizationOptions.UnitType == UnitType.Inch)
        {
            return UnitType.Inch;
        }
        else
        {
            return UnitType.Millimeter;
        }
    }

    /// <summary>
    /// Reports success without checking the outcome of ExportScaled.
    /// </summary>
    protected override bool TryRasterizePage(Image image, ImageOptionsBase rasterizationOption, Stream stream, ToleranceValue tolerance)
    {
        packageService.ExportScaled(tolerance);
        return true;
    }
}
