/*
 * Declares that this builder handles the LZMA compression file type and creates a new
 * LzmaArchiveDocument handler on each call.
 */
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

internal sealed class LzmaFileBuilder : ResourceBase {
    public static readonly IEnumerable<FileType> CanBuild = new FileType[] { CompressionFileType.Lzma };

    public override IConvertibleDocument CreateHandler() {
        return new LzmaArchiveDocument();
    }
}
