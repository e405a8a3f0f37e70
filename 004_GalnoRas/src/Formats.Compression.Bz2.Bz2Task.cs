/*
 * Declares Bzip2 as the only file type this converter builds, and hands out a new Bzip2 archive
 * document as its handler.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class KwkConverter : ResourceBase
{
    public static readonly IEnumerable<FileType> CanBuild = new FileType[] { CompressionFileType.Bz2 };

    public override IConvertibleDocument CreateHandler()
    {
        return new Bzip2ArchiveDocument();
    }
}
