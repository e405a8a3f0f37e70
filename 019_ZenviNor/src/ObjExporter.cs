/*
 * Writes an image through ObjExporter2, which receives the stream, the options and the image and
 * runs the export with the given tolerance; the unit type is reported as unitless.
 */
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class ObjExporter : RasterizerBase<ObjOptions>
{
    public override UnitType GetUnitType(ImageOptionsBase exportOptions) => UnitType.Unitless;

    protected override bool TryRasterizePage(Image image, ImageOptionsBase exportOptions, Stream stream, ToleranceValue tolerance)
    {
        ObjExporter2 objWriter = new ObjExporter2(stream, exportOptions, image);
        objWriter.Export(tolerance);
        return false;
    }
}
