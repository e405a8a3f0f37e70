/*
 * Recognizes and loads a 'brit' layer resource: CanLoad checks an eight-byte signature and key,
 * and Load reads the version stored after them.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class BritResourceLoader : ILayerResourceLoader
{
    /// <summary>
    /// Determines whether specified signature corresponds to this class type.
    /// </summary>
    public bool CanLoad(StreamContainer segment, int resourceDataSize)
    {
        bool b1 = false;
        byte[] buff = new byte[8];
        // If fewer than 8 bytes arrive, the check is skipped and CanLoad returns false.
        if (segment.Read(buff) == 8)
        {
            int sig = ByteReader.ReadInt32(buff, 0);
            int key = ByteReader.ReadInt32(buff, 4);
            // Each four-character literal is packed with its first letter in the high byte, so
            // '8BIM' becomes 0x3842494D.
            b1 = (sig == ('8' << 24 | 'B' << 16 | 'I' << 8 | 'M')) && ('b' << 24 | 'r' << 16 | 'i' << 8 | 't') == key;
        }

        return b1;
    }

    /// <summary>
    /// Loads resource from stream
    /// </summary>
    public LayerResource Load(StreamContainer segment, int resourceDataSize)
    {
        // Jumps to byte 12 from the segment start, which is past the 8-byte signature and key plus
        // 4 more bytes.
        segment.Seek(12, SeekOrigin.Begin);
        int version = TextEncodingHolder2.ypc(segment, 8);
        BritResource britResource = new BritResource(version);
        return britResource;
    }
}
