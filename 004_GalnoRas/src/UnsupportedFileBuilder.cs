/*
 * Stands for a file type that no handler can be built for. CanBuild is empty, and CreateHandler
 * always throws FileTypeNotSupportedException.
 */
using System.Collections.Generic;

using GalnoRas.Conversion.FileTypes;

internal sealed class UnsupportedFileBuilder : ResourceBase
{
    public static readonly IEnumerable<FileType> CanBuild = new FileType[0];

    public override IConvertibleDocument CreateHandler()
    {
        throw new GalnoRas.Conversion.Exceptions.FileTypeNotSupportedException("Not supported file type");
    }

    public static UnsupportedFileBuilder Create()
    {
        return new UnsupportedFileBuilder();
    }
}
