/*
 * CanLoad reads an 8-byte header and compares two 32-bit constants. Load seeks to byte 8, reads a
 * 4-byte length, checks it against the remaining bytes and wraps that many bytes in a
 * SelcLayerResource.
 */
using System.Collections.Generic;

internal sealed class LengthPrefixedLayerResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public LengthPrefixedLayerResourceLoader() { }

    public bool CanLoad(Aspose.PSD.StreamContainer stream, int resourceLength)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // A short read leaves canLoad false.
        if (stream.Read(header) == 8)
        {
            int signature = ByteReader.ReadInt32((IList<byte>)header, 0);
            int key = ByteReader.ReadInt32((IList<byte>)header, 4);
            canLoad = signature == 0x3842494d && key == 0x73656c63;
        }

        return canLoad;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int resourceLength)
    {
        // The seek is from Begin, so the resource must start at stream offset 0, wherever CanLoad
        // left the position.
        stream.Seek(8, Aspose.PSD.SeekOrigin.Begin);
        int length = ByteReader.ReadInt32((IList<byte>)TextEncodingHolder2.ReadBytes(stream, 4), 0);
        // Negative lengths and lengths past the end are rejected. For example, with a stream
        // length of 20 and position 12, the largest accepted length is 8.
        if (length < 0 || (long)length > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("Layer resource data length is out of range.");
        }

        return new SelcLayerResource(TextEncodingHolder2.ReadBytes(stream, (long)length));
    }
}
