/*
 * Recognizes and loads a layer resource whose first eight bytes are a signature and a tag, read
 * big-endian. CanLoad reads those eight bytes from the current position. Load seeks to offset 8
 * from the start of the stream, reads a four-byte length, then passes the next four bytes to
 * InfxResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Class which represents loader for 'infx' tag
/// </summary>
internal sealed class InfxResourceLoader : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer stream, int length)
    {
        bool res = false;
        byte[] ftypeData = new byte[8];
        // A stream that yields fewer than eight bytes is not accepted.
        if (stream.Read(ftypeData) == 8)
        {
            int infxSign = BigEndianConverter.ReadInt32(ftypeData, 0);
            int infxTag = BigEndianConverter.ReadInt32(ftypeData, 4);

            res = infxSign == 0x3842494D && 0x696E6678 == infxTag;
        }

        return res;
    }

    public LayerResource Load(StreamContainer stream, int length)
    {
        stream.Seek(8, SeekOrigin.Begin);
        var tagLengthData = PsdStringIO.ReadBytes(stream, 4L);
        var tagLength = BigEndianConverter.ReadInt32(tagLengthData, 0);

        var data = PsdStringIO.ReadBytes(stream, 4L);
        InfxResource resource = new InfxResource(data);

        return resource;
    }
}
