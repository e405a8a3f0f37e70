/*
 * Splits one buffer into three byte arrays using data start and end offsets from a header parsed
 * off that same buffer. The arrays are the bytes from offset 10 up to the data start, the data
 * region itself, and everything after the data end. Only header version 3 is accepted.
 */
using System;

internal sealed class BinaryContainer
{
    public OffsetTableHeader Header;

    public byte[] Prefix;
    public byte[] Body;
    public byte[] Trailer;

    public BinaryContainer(byte[] buffer) {
        Header = new OffsetTableHeader(buffer);

        if (Header.Version != 3) {
            throw new InvalidOperationException(StringTable.GetString(1523052455) + Header.Version.ToString());
        }

        // These bounds keep every copy below in range; e.g. DataStart 10, DataEnd 50 and a 60-byte
        // buffer give a 0-byte Prefix, a 40-byte Body and a 10-byte Trailer.
        if (Header.DataEnd <= Header.DataStart || Header.DataStart < 10 || Header.DataEnd > buffer.Length) {
            throw new InvalidOperationException(StringTable.GetString(1523052155));
        }

        Prefix = new byte[Header.DataStart - 10];
        Body = new byte[Header.DataEnd - Header.DataStart];
        Trailer = new byte[buffer.Length - Header.DataEnd];

        Buffer.BlockCopy(buffer, 10, Prefix, 0, Prefix.Length);
        Buffer.BlockCopy(buffer, Header.DataStart, Body, 0, Body.Length);
        Buffer.BlockCopy(buffer, Header.DataEnd, Trailer, 0, Trailer.Length);
    }
}
