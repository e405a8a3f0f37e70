/*
 * Recognizes a layer resource by an 8-byte signature and loads its payload as a length-prefixed
 * byte block, which is passed through a text resource handler.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class Txt2ResourceLoader : ILayerResourceLoader
{
    public bool CanLoad(StreamContainer stream, int resLength)
    {
        bool result = false;
        byte[] sign = new byte[8];
        // A short read returns false. A full read compares both big-endian values with fixed
        // constants and leaves the stream 8 bytes further on.
        if (stream.Read(sign) == 8)
        {
            int key1 = BigEndianConverter.ReadInt32(sign, 0);
            int key2 = BigEndianConverter.ReadInt32(sign, 4);
            result = key1 == 0x3842494D && 0x54787432 == key2;
        }

        return result;
    }

    public LayerResource Load(StreamContainer stream, int resLength)
    {
        // Seeks from the start of the stream, so the signature must begin at position 0, wherever
        // CanLoad left the stream.
        stream.Seek(8, SeekOrigin.Begin);
        var intBuffer = PsdStringIO.ReadBytes(stream, 4);
        int data = BigEndianConverter.ReadInt32(intBuffer, 0);
        // A negative length, or one larger than resLength, is rejected before any payload bytes
        // are read.
        if (data < 0 || data > resLength)
        {
            throw new Aspose.PSD.CoreExceptions.ImageException("Invalid Txt2 resource data length.");
        }

        var data1 = PsdStringIO.ReadBytes(stream, data);

        var data2 = new Txt2Resource();
        data2.Data = data1;
        var data3 = new TextResourceHandler();
        data3.LoadFromResource(data2);

        return data2;
    }
}
