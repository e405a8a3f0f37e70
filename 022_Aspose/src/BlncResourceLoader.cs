/*
 * Recognizes a layer resource by reading an 8-byte header of two 32-bit values and matching both
 * against fixed constants. It then loads the resource by reading a 32-bit length and wrapping that
 * many following bytes in a BlncResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources
;

#pragma warning disable 108

internal sealed class BlncResourceLoader : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer stream, int key)
    {
        bool isMatch = false;

        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = ByteReader.ReadInt32(header, 0);
            int resourceKey = ByteReader.ReadInt32(header, 4);
            isMatch = signature == 0x3842494D && 0x626c6e63 == resourceKey;
        }

        return isMatch;
    }

    public LayerResource Load(StreamContainer stream, int key)
    {
        // Load seeks to absolute offset 8, so it expects the header at the start of the stream,
        // however much CanLoad has already read.
        stream.Seek(8, SeekOrigin.Begin);

        int length = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, sizeof(uint)), 0);
        // With 100 bytes in total and the position at 12 after the length field, 88 is the largest
        // length accepted.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new ProcessingException("Resource length exceeds the available data.");
        }

        return new BlncResource(TextEncodingHolder2.ypc(stream, length));
    }
}

#pragma warning restore 108
