/*
 * Resource that declares zip as its only buildable file type and creates a new ZipSource for each
 * handler request.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class ZipBuildFactory : ResourceBase
{
    public static readonly IEnumerable<GalnoRas.Conversion.FileTypes.FileType> CanBuild = new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.CompressionFileType.Zip,
    };
    public override IConvertibleDocument CreateHandler()
    {
        return new ZipSource();
    }
}
