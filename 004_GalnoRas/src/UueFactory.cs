/*
 * Declares Uue as the one file type it builds and creates a new UueDocument on each CreateHandler
 * call.
 */
using System.Collections.Generic;
internal sealed class UueFactory : ResourceBase
{
    public static readonly System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType> CanBuild = new GalnoRas.Conversion.FileTypes.FileType[1] { GalnoRas.Conversion.FileTypes.CompressionFileType.Uue };

    public override IConvertibleDocument CreateHandler()
    {
        return new UueDocument();
    }
}
