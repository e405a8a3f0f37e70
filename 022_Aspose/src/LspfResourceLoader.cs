/// <summary>
/// Recognizes and reads one layer resource block. CanLoad accepts the block when its first two
/// 32-bit values match a fixed signature and key. Load reads a 32-bit length and wraps that many
/// following bytes in an LspfResource.
/// </summary>
internal sealed class LspfResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public LspfResourceLoader()
    {
    }
    public bool CanLoad(Aspose.PSD.StreamContainer stream, int size)
    {
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = ByteReader.ReadInt32(header, 0);
            int key = ByteReader.ReadInt32(header, 4);
            result = signature == 0x3842494D && 0x6C737066 == key;
        }
        return result;
    }
    
    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int size)
    {
        // Seeks by absolute position, so the block is taken to start at offset 0 of the stream.
        stream.Seek(0x08, Aspose.PSD.SeekOrigin.Begin);
        int length = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4), 0);
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("Resource length exceeds the available data.");
        }
        return new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LspfResource(TextEncodingHolder2.ypc(stream, length));
    }
}
