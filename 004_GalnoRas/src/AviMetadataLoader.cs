/*
 * Reads up to the first 512 bytes of the stream into a memory buffer and checks them with
 * AviHeaderReader. A valid header yields an AviRootPackage built over the original stream; any
 * other result returns null.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Options;
using System.IO;

internal sealed class AviMetadataLoader : MetadataPackageLoader {
    internal override FileFormat GetFileFormat() {
        return FileFormat.Avi;
    }

    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions) {
        using (MemoryStream header = new MemoryStream()) {
            CopyPrefix(stream, header, 512);
            if (new AviHeaderReader(header).HasValidHeader()) {
                return new AviRootPackage(stream);
            }
        }

        return null;
    }

    private static void CopyPrefix(Stream source, Stream target, int length) {
        byte[] buffer = new byte[length];
        // One Read call may return fewer than length bytes, so only the bytes actually read are
        // copied, and nothing is written when the source is already at its end.
        int read = source.Read(buffer, 0, buffer.Length);
        if (read != 0) {
            target.Write(buffer, 0, read);
        }
    }
}
