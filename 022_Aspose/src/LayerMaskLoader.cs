/*
 * Detects and reads a layer mask resource. CanLoad reads 8 bytes and accepts only when both 32-bit
 * words match fixed constants; a short read returns false. Load seeks to offset 8 itself, so it
 * does not depend on where CanLoad left the stream.
 */
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LayerMaskLoader : ILayerResourceLoader
{
    public LayerMaskLoader()
    {
    }
    public bool CanLoad(Aspose.PSD.StreamContainer stream, int psdVersion)
    {
        bool canLoad = false;
        var header = new byte[8];
        if (stream.Read(header) == 8)
        {
            var signature = ByteReader.ReadInt32(header, 0);
            var key = ByteReader.ReadInt32(header, 4);
            canLoad = (signature == 943868237 && 1280144235 == key);
        }

        return canLoad;
    }
    public LayerResource Load(Aspose.PSD.StreamContainer stream, int psdVersion)
    {
        stream.Seek(8, Aspose.PSD.SeekOrigin.Begin);
        // Version 2 has an extra 4-byte field before the length, which is read and discarded.
        if (psdVersion == 2)
        {
            TextEncodingHolder2.ypc(stream, 4);
        }

        var length = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4), 0);
        // Rejects negative lengths and lengths larger than the bytes left after the length field;
        // for example, length 500 with 300 bytes remaining throws.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new Aspose.PSD.CoreExceptions.ImageLoadException("Layer mask resource length is out of range.");
        }

        return new LmskResource(TextEncodingHolder2.ypc(stream, length));
    }
}
