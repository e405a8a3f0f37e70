/*
 * Lists XZ as the only file type it can build, and creates a new ArchiveItem for each handler
 * request.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class XzBuilderProvider : ResourceBase
{
    public static readonly IEnumerable<FileType> CanBuild = new FileType[] { CompressionFileType.Xz };

    public override IConvertibleDocument CreateHandler()
    {
        return new ArchiveItem();
    }
}
