/*
 * Offers Cpio as the only type it can build, and returns a new CpioArchiveWriter on each
 * CreateHandler call.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class CpioConverterFactory : ResourceBase
{
    public static readonly IEnumerable<FileType> CanBuild = new[] {CompressionFileType.Cpio};

    public override IConvertibleDocument CreateHandler()
    {
        return new CpioArchiveWriter();
    }
}
