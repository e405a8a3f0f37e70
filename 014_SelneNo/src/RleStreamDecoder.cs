/*
 * Decodes one run-length packet per TryReadBytes call from the byte source that GetPalette
 * returns, producing either a literal copy or a repeated byte. False signals the end of data or a
 * rejected header.
 */
using System;

internal sealed class RleStreamDecoder : PixelDataSource
{
    public override bool TryReadBytes(out Byte[] bytes)
    {
        bytes = null;

        var header = this.GetPalette().ReadByte();
        // A negative value means the source is exhausted, and a 0x80 header also ends decoding
        // with false.
        if ((header < 0) || header == 0x80)
        {
            return false;
        }

        var control = (Byte)header;
        // Headers 0 to 0x7F copy the next header+1 bytes verbatim, so 0 means one byte and 0x7F
        // means 128.
        if (control <= 0x7f)
        {
            return this.ReadLiteral((control + 1), out bytes);
        }

        header = this.GetPalette().ReadByte();
        if (header < 0)
        {
            return false;
        }

        // Headers 0x81 to 0xFF repeat the next byte 257 minus header times; for example, 0xFE
        // gives 3 copies and 0x81 gives 128.
        var count = 0x101 - control;
        bytes = CreateRun(count, (Byte)header);
        return true;
    }

    private bool ReadLiteral(Int32 count, out Byte[] bytes)
    {
        bytes = new Byte[count];
        for (Int32 i = 0; i < count; i++)
        {
            Int32 value = this.GetPalette().ReadByte();
            // On an early end, the partly filled array is left in bytes while false is returned.
            if (value < 0)
            {
                return false;
            }

            bytes[i] = (Byte)value;
        }

        return true;
    }

    private static Byte[] CreateRun(Int32 count, Byte value)
    {
        var result = new Byte[count];
        for (Int32 i = 0; i < count; i++)
        {
            result[i] = value;
        }

        return result;
    }
}
