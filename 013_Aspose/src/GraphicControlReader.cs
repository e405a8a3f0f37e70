/*
 * Recognises and parses the GIF Graphic Control Extension, whose fixed 8-byte layout is introducer
 * 0x21, label 0xF9, block size 4, four data bytes and a zero terminator.
 */
using System;

internal sealed class GraphicControlReader : BlockReaderBase
{
    public GraphicControlReader()
    {
    }

    public override bool CanRead(DataSource source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.d(2013445411));
        }
        byte[] array = new byte[2];
        int read = source.oziFd(array);
        byte[] header = array;
        // Both the count read and the two byte values must match, so a stream with fewer than two
        // bytes left answers false.
        return read == header.Length && (header[0] == 33 && header[1] == 249);
    }

    public override Block ReadBlock(DataSource source, ColorProfile2 palette)
    {
        // The whole block is read at once, and each fixed byte is checked in turn so the first
        // mismatch gives its own error.
        byte[] array = StreamHelpers.ReadBytes(source, 8);
        if (array[0] != 33)
        {
            throw new DecodeException2(StringTable.d(2013445398));
        }
        if (array[1] != 249)
        {
            throw new DecodeException2(StringTable.d(2013445587));
        }
        if (array[2] != 4)
        {
            throw new DecodeException2(StringTable.d(2013445523));
        }
        if (array[7] != 0)
        {
            throw new DecodeException2(StringTable.d(2013445212));
        }
        // Bytes 4 and 5 are combined into one 16-bit value by BitConverter.
        return new Hx(array[3], BitConverter.ToUInt16(array, 4), array[6]);
    }
}
