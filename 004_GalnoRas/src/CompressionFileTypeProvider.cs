/*
 * Registers the Z compression file type as buildable and returns a new ZipDocument from each
 * CreateHandler call.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class CompressionFileTypeProvider : ResourceBase
{
    public static readonly IEnumerable<FileType> CanBuild = new[] {CompressionFileType.Z};

    public override IConvertibleDocument CreateHandler()
    {
        return new ZipDocument();
    }
}
