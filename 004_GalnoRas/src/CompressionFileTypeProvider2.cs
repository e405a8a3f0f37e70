/*
 * Advertises Zst as the sole buildable file type and returns a fresh ZstandardDocument handler on
 * every CreateHandler call.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class CompressionFileTypeProvider2 : ResourceBase
{
    public static readonly IEnumerable<FileType> CanBuild = new FileType[] { CompressionFileType.Zst };

    public override IConvertibleDocument CreateHandler()
    {
        return new ZstandardDocument();
    }
}
