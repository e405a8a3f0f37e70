/*
 * Recognizes and reads one layer resource. CanLoad reads an 8-byte header and compares its two
 * ints with two fixed values. Load then seeks back to offset 8 from the start of the container and
 * builds a KnkoResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.FillLayers;
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// implements ILayerResourceLoader for KnkoResource
/// </summary>
internal sealed class KnkoResourceLoader : ILayerResourceLoader
{
    #region Implementation of ILayerResourceLoader

    public bool CanLoad(StreamContainer streamContainer, int PaddingSize)
    {
        bool result = false;
        byte[] lengthArray = new byte[8];
        // When fewer than 8 bytes can be read, the result stays false.
        if (streamContainer.Read(lengthArray) == 8)
        {
            int resType = ByteReader.ReadInt32(lengthArray, 0);
            int sig = ByteReader.ReadInt32(lengthArray, 4);
            // Both ints must match for the loader to accept the stream.
            result = (resType == 0x3842494D && 0x6B6E6B6F == sig);
        }
        return result;
    }

    public LayerResource Load(StreamContainer streamContainer, int PaddingSize)
    {
        // Always seeks from the start of the container, so the resource header must sit at offset
        // 0; PaddingSize is not used.
        streamContainer.Seek(8, SeekOrigin.Begin);
        ByteReader.ReadInt32(TextEncodingHolder2.ypc(streamContainer, 4), 0);

        // The int read just before this is discarded, and the next value from ypc(…, 4) becomes
        // the resource's data.
        return new KnkoResource(TextEncodingHolder2.ypc(streamContainer, 4));
    }

    #endregion Implementation of ILayerResourceLoader
}
