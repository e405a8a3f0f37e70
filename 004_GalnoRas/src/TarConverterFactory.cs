/*
 * Lists Tar as the only file type this factory can build, and returns a new TarDocument as the
 * handler on each call.
 */
using System.Collections.Generic;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Converters.Base;
using GalnoRas.Conversion.FileTypes;

internal sealed class TarConverterFactory : ResourceBase {
    public static readonly global::System.Collections.Generic.IEnumerable<FileType> CanBuild = new FileType[1]
{
        CompressionFileType.Tar
};

    public override IConvertibleDocument CreateHandler() {
        return new TarDocument();
    }
}
