/*
 * Advertises the CF2 edition and the CF2 file format, one entry each, and returns a new
 * Cf2ImageLoader on every GetProbe call.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class Cf2FormatHandler : FormatLoaderBase
{
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[]
        {
            ProductEdition.CF2
        };
    }

    public override List<ZenviNor.FileFormat> GetFormats()
    {
        return new List<ZenviNor.FileFormat>
        {
            ZenviNor.FileFormat.CF2
        };
    }

    public override IImageLoader2 GetProbe()
    {
        return new Cf2ImageLoader();
    }
}
