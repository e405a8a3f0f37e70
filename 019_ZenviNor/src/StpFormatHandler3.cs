/*
 * Registers the STP format. It reports the STP edition and file format, and GetProbe returns a new
 * StpImageLoader on every call.
 */
using System.Collections.Generic;
using ZenviNor;

internal sealed class StpFormatHandler3 : FormatLoaderBase
{
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[] { ProductEdition.STP };
    }

    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat> { FileFormat.STP };
    }

    public override IImageLoader2 GetProbe()
    {
        return new StpImageLoader();
    }
}
