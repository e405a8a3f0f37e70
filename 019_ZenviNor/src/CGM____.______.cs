/*
 * Registers CGM support: it reports the CGM edition and the CGM file format, and returns a new
 * CgmImporter on each GetProbe call.
 */
using ZenviNor;
using System.Collections.Generic;

internal sealed class CgmFormat : FormatLoaderBase
{
#region 公共方法

    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[]{ProductEdition.CGM};
    }

    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat>{FileFormat.CGM};
    }

    public override IImageLoader2 GetProbe()
    {
        return new CgmImporter();
    }
#endregion


}
