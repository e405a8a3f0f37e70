/*
 * Recognises an Lspf layer resource by an 8-byte big-endian signature and key, then reads a
 * length-prefixed data block into an LspfResource.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.Sources;
using Aspose.PSD.FileFormats.Psd.Layers.Fonts;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal sealed class LspfResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public LspfResourceLoader()
    {
    }

    public bool CanLoad(Aspose.PSD.StreamContainer stream, int size)
    {
        var canLoad = false;
        var header = new byte[8];
        // The read advances the stream by up to 8 bytes and nothing rewinds it. A short read
        // returns false.
        if (stream.Read(header) == 8)
        {
            var signature = BigEndianConverter.ReadInt32(header, 0);
            var key = BigEndianConverter.ReadInt32(header, 4);
            canLoad = signature == 943868237 && 1819504742 == key;
        }

        return canLoad;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int size)
    {
        // Seeks to absolute offset 8, past the signature and key, so Load does not depend on where
        // CanLoad left the stream.
        stream.Seek(8, Aspose.PSD.SeekOrigin.Begin);

        var data = PsdStringIO.ReadBytes(stream, 4L);
        var dataLength = BigEndianConverter.ReadInt32(data, 0);
        // Rejects negative lengths and any length larger than the given size before the data is
        // read.
        if (dataLength < 0 || dataLength > size)
        {
            throw new ImageLoadException("Lspf resource data length is out of range.");
        }

        data = PsdStringIO.ReadBytes(stream, (long)dataLength);
        var resource = new LspfResource(data);
        return resource;
    }
}
