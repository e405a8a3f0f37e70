/// <summary>
/// Recognizes and reads one layer resource block. CanLoad accepts the block when its first two
/// 32-bit values match a fixed signature and key. Load reads a 32-bit length, peeks a 16-bit
/// version, and builds the version 2 or version 3 resource from the data that follows the length.
/// </summary>
internal sealed class PhflResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public PhflResourceLoader()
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
            result = signature == 0x3842494D && 0x7068666C == key;
        }
        return result;
    }
    
    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int size)
    {
        stream.Seek(0x08, Aspose.PSD.SeekOrigin.Begin);
        var length = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4), 0);
        var originalPosition = stream.Position;
        // The length must fit in what follows: at position 12 of a 100-byte stream, lengths up to
        // 88 are accepted.
        if (length < 0 || length > stream.Length - originalPosition)
        {
            throw new System.IO.InvalidDataException("Resource length exceeds the available data.");
        }
        var version = ByteReader.ReadInt16(TextEncodingHolder2.ypc(stream, 2), 0);
        // Rewinding here makes the data passed on begin with the two version bytes.
        stream.Seek(originalPosition, Aspose.PSD.SeekOrigin.Begin);
        byte[] data = TextEncodingHolder2.ypc(stream, length);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PhflResource resource = null;
        switch (version)
        {
            case 0x0002:
                resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PhflResourceVersion2(data);
                break;
                
            case 0x00003:
                resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PhflResourceVersion3(data);
                break;
                
            // Other versions throw only after all the data has been read.
            default:
                throw new System.NotSupportedException(StringTable.szd(1625622150));
        }
        return resource;
    }
}
