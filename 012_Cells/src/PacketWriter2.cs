/*
 * Fills a payload record of kind 60 from raw bytes, text, a pair of 16-bit values or a list of
 * ranges, and sets the size to match each payload. Text longer than one record is written out in
 * full-size chunks through Write. Only the last chunk stays in the record, for the caller to
 * write.
 */
using System;

internal sealed class PacketWriter2 : PayloadRecord
{
    internal PacketWriter2()
    {
        this.SetKind((short)60);
    }

    internal void WriteBytes (byte[] b, int start, int cchByteLen)
    {
        this.SetSize((short)(cchByteLen));
        this.payload = new byte[cchByteLen];
        Array.Copy(b, start, this.payload, 0, cchByteLen);
    }

    /// <summary>
    /// Encodes the string as UTF-16LE. When every high byte is zero, it keeps only the low bytes,
    /// one per character, and the flag byte at the front of each chunk records which form was used.
    /// </summary>
    internal void WriteString (string str, ByteSink2 iw)
    {
        byte[] b = System.Text.Encoding.Unicode.GetBytes(str);
        System.Boolean bSim = true;

        for (int i = 0; i < b.Length / 2; i++)
        {
            if (b[2 * i + 1] != 0)
            {
                bSim = false;
                break;
            }
        }

        if (bSim)
        {
            var tmp = new Byte[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                tmp[i] = b[2 * i];
            }

            b = tmp;
        }

        // A record holds at most 8224 bytes, including the flag. A 16-bit chunk uses 8223, so its
        // 8222 data bytes never split a character. Example: 10000 one-byte characters send one
        // record of 8223 characters and leave 1777 in a final record of size 1778.
        int segStart = 0, rest = 0;
        while (true)
        {
            rest = b.Length - segStart;
            if (rest + 1 <= 8224)
            {
                break;
            }
            if (bSim)
            {
                this.SetSize(8224);
                this.payload = new byte[this.GetSize()];
                this.payload[0] = 0;       // High position for 0 is 8-bit
            }
            else
            {
                this.SetSize(8223);
                this.payload = new byte[this.GetSize()];
                this.payload[0] = 1;       // High position for 1 is 16-bits
            }
            Array.Copy(b, segStart, this.payload, 1, this.GetSize() - 1);
            segStart += this.GetSize() - 1;

            this.Write(iw);
        }

        this.SetSize((short)(rest + 1));
        this.payload = new byte[this.GetSize()];
        this.payload[0] = (byte)(bSim ? 0 : 1);
        Array.Copy(b, segStart, this.payload, 1, this.GetSize() - 1);
    }

    /// <summary>
    /// Builds a 16-byte payload with colMin at offsets 2 and 10, colMax at offset 8 and zeros
    /// elsewhere. Each value is in the platform byte order that BitConverter uses.
    /// </summary>
    internal void WriteUshortPair(ushort colMin, ushort colMax)
    {
        this.SetSize((short)(0x10));
        this.payload = new byte[0x10];
        Array.Copy(System.BitConverter.GetBytes(colMin), 0, this.payload, 2, 2);
        Array.Copy(System.BitConverter.GetBytes(colMax), 0, this.payload, 8, 2);
        Array.Copy(System.BitConverter.GetBytes(colMin), 0, this.payload, 10, 2);
    }

    /// <summary>
    /// Each entry takes 8 bytes: aclf and aclg as 16-bit values at its start, then four zero bytes.
    /// </summary>
    internal void WriteItemList (System.Collections.ArrayList hyperlinkRange)
    {
        this.SetSize((short)(hyperlinkRange.Count * 8));
        this.payload = new byte[this.GetSize()];
        int startIndex = 0;
        foreach (RangeSegment hyperlink in hyperlinkRange)
        {
            Array.Copy(BitConverter.GetBytes((ushort)hyperlink.aclf), 0, this.payload, startIndex, 2);
            Array.Copy(BitConverter.GetBytes((ushort)hyperlink.aclg), 0, this.payload, startIndex + 2, 2);
            startIndex += 8;
        }
    }
}
