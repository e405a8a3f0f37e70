/*
 * Renders a page by building a CgmWriter2 over the stream, options and image and writing with the
 * given tolerance; reports Unitless units and returns false.
 */
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class CgmExporter : RasterizerBase<CgmOptions>
{
    public override UnitType GetUnitType(ImageOptionsBase options)
    {
        return UnitType.Unitless;
    }

    protected override bool TryRasterizePage(Image objImage, ImageOptionsBase objImageOptions, Stream objStream, ToleranceValue objTolerance)
    {
        CgmWriter2 objCgmExporter = new CgmWriter2(objStream, objImageOptions, objImage);
        objCgmExporter.Write(objTolerance);
        return false;
    }
}
