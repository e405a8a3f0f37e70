/// <summary>
/// Recognises a Hue2 layer resource by two 32-bit values at its start and builds a Hue2Resource
/// from the bytes that follow. CanLoad only tests the 8-byte header and leaves the stream advanced;
/// Load seeks back to the beginning itself, so it works whatever position CanLoad left behind.
/// </summary>
internal sealed class Hue2ResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
    public Hue2ResourceLoader()
    {
    }

    public bool CanLoad(Aspose.PSD.StreamContainer stream, int psdVersion)
    {
        bool result = false;
        byte[] header = new byte[8];
        // A stream shorter than 8 bytes yields false rather than an exception.
        if (stream.Read(header) == 8)
        {
            int signature = ByteReader.ReadInt32(header, 0);
            result = signature == 943868237 && 1752524082 == ByteReader.ReadInt32(header, 4);
        }
        return result;
    }

    public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int psdVersion)
    {
        stream.Seek(8L, Aspose.PSD.SeekOrigin.Begin);
        int length = ByteReader.ReadInt32(TextEncodingHolder2.ypc(stream, 4L), 0);
        // The length is checked against the bytes left after the length field: with 20 bytes in
        // total the position is 12, so up to 8 is accepted and 10 throws.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException("Invalid Hue2 resource length.");
        }
        return new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.Hue2Resource(TextEncodingHolder2.ypc(stream, length));
    }
}
