/*
 * Recognizes a layer resource by its eight-byte header and reads its length-prefixed body into a
 * LyidResource.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LyidResourceLoader : ILayerResourceLoader
{
    public LyidResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer container, int resLen)
    {
        var isLrsrc = false;
        var sgntr = new byte[8];
        // Reads two big-endian 32-bit values, signature then key, and accepts only the two fixed
        // constants. This advances the container by up to eight bytes.
        if (container.Read(sgntr) == 8)
        {
            var orgnlSR = BigEndianConverter.ReadInt32(sgntr, 0);
            var key = BigEndianConverter.ReadInt32(sgntr, 4);

            isLrsrc = orgnlSR == 0x3842494D && 0x6c79_6964 == key;
        }

        return isLrsrc;
    }

    public LayerResource Load(StreamContainer container, int resLen)
    {
        // Seeks to an absolute position just past the header, so Load works whether or not CanLoad
        // ran first, provided the resource starts at container offset 0.
        container.Seek(8, Aspose.PSD.SeekOrigin.Begin);
        var fgrd = PsdStringIO.ReadBytes(container, 4);
        var layerId = BigEndianConverter.ReadInt32(fgrd, 0);
        // The four-byte big-endian value is a byte count. It is rejected when negative or larger
        // than the number of bytes remaining.
        if (layerId < 0 || layerId > container.Length - container.Position)
        {
            throw new System.IO.InvalidDataException("Invalid layer ID resource length.");
        }

        var res = PsdStringIO.ReadBytes(container, layerId);
        var layerId1 = new LyidResource(res);
        return layerId1;
    }
}
