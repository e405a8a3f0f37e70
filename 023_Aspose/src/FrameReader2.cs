/*
 * Recognizes and parses one frame record from a ByteSource. IsValidHeader reads two bytes and only
 * compares them; ReadFrame reads a 15-byte header, checks its first three bytes, unpacks four
 * 16-bit words and four bytes, reads a trailing payload and passes everything to the tx
 * constructor.
 */
using System;

internal sealed class FrameReader2 : sx
{
    public FrameReader2()
    {
    }

    public override bool IsValidHeader(ByteSource source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405874285));
        }

        bool isValid = false;
        byte[] header = new byte[2];
        // A short read leaves the result false instead of throwing.
        if (source.KziFd(header) == header.Length)
        {
            isValid = header[0] == 33 && header[1] == 1;
        }

        return isValid;
    }

    public override IPage ReadFrame(ByteSource source, ColorPalette3 palette)
    {
        byte[] header = PaletteUtilities.ReadBytesExact(source, 15);
        if (header[0] != 33)
        {
            throw new ko(ResourceStrings.GetString(-1405874266));
        }

        if (header[1] != 1)
        {
            throw new ko(ResourceStrings.GetString(-1405874193));
        }

        if (header[2] != 12)
        {
            throw new ko(ResourceStrings.GetString(-1405874389));
        }

        // BitConverter uses machine byte order; on little-endian hosts, bytes 3 and 4 holding
        // 0x10, 0x00 give word1 = 16.
        ushort word1 = BitConverter.ToUInt16(header, 3);
        ushort word2 = BitConverter.ToUInt16(header, 5);
        ushort word3 = BitConverter.ToUInt16(header, 7);
        ushort word4 = BitConverter.ToUInt16(header, 9);
        byte byte1 = header[11];
        byte byte2 = header[12];
        byte byte3 = header[13];
        byte byte4 = header[14];
        byte[] payload = jx.d(default(zx)).kEiFd(source);
        return new tx(word1, word2, word3, word4, byte1, byte2, byte3, byte4, payload);
    }
}
