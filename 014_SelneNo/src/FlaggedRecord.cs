/*
 * Reads a Box extended by one 8-bit header byte and 24 flag bits, taken one at a time from the
 * BitStreamReader after the base constructor has run.
 */
using System.Collections;

internal class FlaggedRecord : Box
{
    protected byte headerByte;
    protected BitArray flagBits = new BitArray(24);

    public FlaggedRecord(BitStreamReader reader) : base(reader)
    {
        headerByte = (byte)reader.ReadBits(8);
        for (int i = 0; i < 24; i++)
        {
            flagBits[i] = reader.ReadBit();
        }
    }

    public FlaggedRecord(BitStreamReader reader, BoxType type) : base(reader, type)
    {
        headerByte = (byte)reader.ReadBits(8);
        for (int i = 0; i < 24; i++)
        {
            flagBits[i] = reader.ReadBit();
        }
    }

    /// <summary>
    /// This base call gets only type and size, yet the header byte and flags still come from the
    /// reader.
    /// </summary>
    public FlaggedRecord(BitStreamReader reader, BoxType type, ulong size) : base(type, size)
    {
        headerByte = (byte)reader.ReadBits(8);
        for (int i = 0; i < 24; i++)
        {
            flagBits[i] = reader.ReadBit();
        }
    }

    public FlaggedRecord(BoxType type, ulong size, byte header, int flags) : base(type, size)
    {
        headerByte = header;
        // A BitArray built from one int holds 32 bits, not the 24 that the reading constructors
        // fill.
        flagBits = new BitArray(new int[] { flags });
    }
}
