/*
 * Reads a colour table from a binary stream: a StatusWord header first, then a run of raw bytes
 * whose length comes from the header's low byte. GetKind reports the header's extra field as a
 * ColorTableKind.
 */
using System.IO;

internal class ColorTable2
{
    public StatusWord header;
    public byte[] data;
    public bool isExtended;

    public ColorTable2 Read(BinaryReader binaryReader, bool flag)
    {
        isExtended = flag;
        header = default(StatusWord).Read(binaryReader);
        int num = 0;
        // A zero extra field forces the low byte to 3 before the count is taken.
        if (header.extra == 0)
        {
            header.SetLowByte(3);
        }
        int num2 = header.GetLowByte() * Utilities.PowerOfTwo(num);
        // The payload is 2 * (n - 1) bytes; for example, n = 4 reads six bytes.
        data = new byte[2 * (num2 - 1)];
        for (int i = 0; i < 2 * (num2 - 1); i++)
        {
            data[i] = binaryReader.ReadByte();
        }
        return this;
    }

    public ColorTableKind GetKind()
    {
        return (ColorTableKind)header.extra;
    }
}
