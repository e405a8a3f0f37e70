/*
 * Recognizes a layer resource by two big-endian ints at the current position and loads it as a
 * LuniResource that holds the name bytes. Load seeks to absolute byte 8, reads a big-endian length
 * and checks it against the bytes remaining. It then reads that many bytes and zero-pads them to a
 * multiple of four.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class UnicodeNameLoader : ILayerResourceLoader
{
    public UnicodeNameLoader()
    {
    }

    public bool CanLoad(StreamContainer stream, int offset)
    {
        bool result = false;
        byte[] imgRsrLength = new byte[8];
        // Reading advances the stream, and a short read leaves the result false.
        if (stream.Read(imgRsrLength) == 8)
        {
            int val1 = BigEndianConverter.ReadInt32(imgRsrLength, 0);
            int val2 = BigEndianConverter.ReadInt32(imgRsrLength, 4);
            result = (val1 == 0x3842494D) && (0x6C756E69 == val2);
        }

        return result;
    }

    public LayerResource Load(StreamContainer stream, int offset)
    {
        stream.Seek(8, SeekOrigin.Begin);
        var nameLengthArray = PsdStringIO.ReadBytes(stream, 4L);
        var nameLength = BigEndianConverter.ReadInt32(nameLengthArray, 0);
        if (nameLength < 0 || nameLength > stream.Length - stream.Position)
        {
            throw new ImageLoadException("Layer name length is out of range.");
        }

        var nameBuffer = PsdStringIO.ReadBytes(stream, (long)nameLength);
        if (nameBuffer == null || nameBuffer.Length < nameLength)
        {
            throw new ImageLoadException("Layer name length is out of range.");
        }

        // E.g. a length of 6 gives an 8-byte buffer ending in two zeros, while a length of 8 is
        // kept as read.
        if (nameLength % 4 != 0)
        {
            byte[] newBuffer = new byte[nameLength + (4 - nameLength % 4)];
            System.Array.Copy(nameBuffer, 0, newBuffer, 0, nameLength);
            nameBuffer = newBuffer;
        }

        LuniResource lunirRes = new LuniResource();

        lunirRes.amxj(nameBuffer);
        return lunirRes;
    }
}
