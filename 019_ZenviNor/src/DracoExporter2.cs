/*
 * Export step that reports meters as its unit whatever options it is given. It hands each page,
 * with its stream and options, to a new DracoExporter3 and returns false.
 */
using ZenviNor;
using ZenviNor.ImageOptions;
using System.IO;

internal sealed class DracoExporter2 : RasterizerBase<DracoOptions>
{
    public override UnitType GetUnitType(ImageOptionsBase param0)
    {
        return UnitType.Meter;
    }

    protected override bool TryRasterizePage(
        Image image,
        ImageOptionsBase ximg,
        Stream conStream,
        ToleranceValue conOptions)
    {
        new DracoExporter3(conStream, ximg, image).fbap(conOptions);
        return false;
    }
}
