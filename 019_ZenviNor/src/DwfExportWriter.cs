/*
 * Exports an image through a DWF visitor that is created for each Export call and given the
 * image's watermark guard. TryRasterizePage uses that visitor during the base export, and the
 * visitor's writer is finished after the base export returns.
 */
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class DwfExportWriter : RasterizerBase<DwfOptions>
{
    private DwfExportVisitor visitor;

    public override void Export(Image image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        this.visitor = new DwfExportVisitor(stream, options as DwfOptions);
        this.visitor.GetWriter().SetWatermarkGuard(image.WatermarkGuardService);
        base.Export(image, stream, options, bounds);
        this.visitor.FinishWriter();
    }

    public override UnitType GetUnitType(ImageOptionsBase options)
    {
        // Only an explicit inch setting is kept; every other unit type maps to millimeters.
        if (options.VectorRasterizationOptions.UnitType == UnitType.Inch)
        {
            return UnitType.Inch;
        }

        return UnitType.Millimeter;
    }

    protected override bool TryRasterizePage(Image image, ImageOptionsBase options, Stream stream, ToleranceValue tolerance)
    {
        this.visitor.ExportWithScale(tolerance);
        return true;
    }
}
