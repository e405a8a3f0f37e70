/// <summary>
/// Unpacks a packed format block into a CellFormat7 and writes fixed-size entries into a buffer.
/// ReadFormatFlags reads bytes 0 to 5 directly and sets alzy whenever alignment or the data[4] bit
/// 3 flag is non-default. It then hands offsets 6, 8 and 3 to helper readers and returns the value
/// derived from byte 0.
/// </summary>
internal class FrameHeaderDecoder : BiffRecordReader2
{
    internal override int ReadFormatFlags(CellFormat7 format, byte[] data)
    {
        int value = data[0];
        value = amay(format, value);
        ushort index = data[1];
        amaz(format, (int)index);
        format.bmkq((data[2] & 1) != 0);
        format.bmkv((data[2] & 2) != 0);
        if ((data[2] & 8) != 0)
        {
            format.bmkz(true);
        }
        // Bit 2 is stored inverted: a clear bit turns bmjm on.
        format.bmjm((data[2] & 4) == 0);
        int bits = 0;
        bits = (data[4] & 7);
        // alzy is reset here, so only the checks below can set it true for this format.
        alzy = false;
        format.bmjg = 0;
        format.bmjg |= (byte)bits;
        if (format.bmkr() != Alignment8.General)
        {
            format.bmjl((BorderFlags3)32768);
            alzy = true;
        }
        if (format.bmks() != Alignment8.Bottom)
        {
            format.bmjl((BorderFlags3)65536);
            alzy = true;
        }
        bits = (data[4] & 8);
        if (bits == 0)
        {
            format.bmkn(false);
        }
        else
        {
            format.bmkn(true);
            alzy = true;
        }
        bits = ((data[4] & 0x30) >> 4);
        format.bmjg |= (byte)(bits << 3);
        if (!format.bmkd())
        {
            format.bmix = 4095;
        }
        else if (data[5] == 255)
        {
            bits = (data[4] & 0xF0);
            if (bits == 240)
            {
                format.bmix = 0;
            }
            else
            {
                format.bmix = ((data[4] & 0xF0) >> 4) + (data[5] << 4);
            }
        }
        else
        {
            format.bmix = ((data[4] & 0xF0) >> 4) + (data[5] << 4);
        }
        ApplyAlignment(format, data, 6);
        ApplyBorders(format, data, 8);
        amay(format, data, 3);
        return value;
    }

    internal override CellResult BuildResult(EofTrackingReader reader)
    {
        amaz(reader, 1);
        CellResult result = new CellResult();
        // The count is taken before xzu adds the name, so the new entry gets the next position.
        ushort index = (ushort)alzb.bcxc().Count;
        alzx[0] = 0;
        string name = ambb(ambp(), alzx);
        result.xzu(name, index);
        return result;
    }

    internal override void avqv(ByteBuffer5 buffer, ByteBuffer5 other)
    {
        buffer.pwb(avqo, avqm, (ushort)2);
        buffer.pwb((ushort)1);
        // avqm advances by the number of bytes just written, so the next entry starts right after
        // this one.
        avqm += 2L;
    }

    internal override void avqw(ByteBuffer5 buffer, ByteBuffer5 other)
    {
        buffer.pwb(avqo, avqm, (ushort)3);
        avqm += 3L;
    }
}
