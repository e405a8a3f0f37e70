/*
 * Recognizes JPEG input by its leading start-of-image bytes and wraps the stream in a JPEG
 * package.
 */
using System.IO;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Options;

internal sealed class JpegFormatProvider : MetadataPackageLoader
{
    internal override FileFormat GetFileFormat()
    {
        return FileFormat.Jpeg;
    }

    protected override RootMetadataPackage LoadPackage(Stream stream, LoadOptions loadOptions)
    {
        byte[] bytes = new byte[2 + 6]; // signature + 6 bytes
        stream.Seek(0, SeekOrigin.Begin);
        // Needs all eight bytes read from the start and the first two equal to FF D8; otherwise
        // the null result means no JPEG package.
        if (stream.Read(bytes, 0, bytes.Length) == bytes.Length && 
            bytes[0] == 0xFF && bytes[1] == 0xD8)
        {
            return new JpegRootPackage(stream);
        }

        return null;
    }
}
