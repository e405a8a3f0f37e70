/// <summary>
/// Recognizes and reads a layer resource block: CanLoad compares the first 8 bytes with two fixed
/// integers, and Load reads a length and a 16-bit level count, then seeks past the block.
/// </summary>
internal sealed class PostResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public PostResourceLoader()
    {
    }

    public bool CanLoad(Aspose.PSD.StreamContainer stream, int version)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // A short read returns false; the read also advances the stream, which Load undoes by
        // seeking from the start.
        if (stream.Read(header) == 8)
        {
            int signature = ByteReader.ToInt32(header, 0);
            int key = ByteReader.ToInt32(header, 4);
            canLoad = signature == 943868237 && 1886352244 == key;
        }

        return canLoad;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int version)
    {
        byte headerSize = 8;
        stream.Seek(headerSize, Aspose.PSD.SeekOrigin.Begin);
        int length = ByteReader.ToInt32(TextEncodingHolder2.ReadBytes(stream, 4), 0);
        short levels = ByteReader.ToInt16(TextEncodingHolder2.ReadBytes(stream, 2), 0);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PostResource resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PostResource();
        resource.Levels = levels;
        // Example: a length of 4 ends at offset 16.
        stream.Seek(headerSize + 4 + length, Aspose.PSD.SeekOrigin.Begin);
        return resource;
    }
}
