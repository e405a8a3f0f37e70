/*
 * Exports a page through a GlbExporter2, which receives the output stream, the options and the
 * image and is then run against the export context. Units are reported as meters.
 */
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class GlbExporter : RasterizerBase<GlbGltfOptionsBase>
{
    /// <summary>
    /// Gets the scaling units
    /// </summary>
    public override UnitType GetUnitType(ImageOptionsBase ratingLauncher)
    {
        return UnitType.Meter;
    }

    protected override bool TryRasterizePage(Image image, ImageOptionsBase exportOptions, Stream stream, ToleranceValue exportContext)
    {
        GlbExporter2 val = new GlbExporter2(stream, exportOptions, image);
        val.Accept(exportContext);
        return false;
    }
}
