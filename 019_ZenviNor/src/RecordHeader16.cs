/*
 * Reads a header made of a 32-bit flag word, an offset and two Record blocks, and splits the flag
 * word into bit 0 as the active flag and bits 1 to 31 as the level.
 */
using System.IO;

internal struct RecordHeader16
{
    private uint _flags;
    public uint Offset;
    public Record PrimaryBlock;
    public Record SecondaryBlock;

    public uint GetActiveFlag()
    {
        return _flags & 1;
    }

    public void SetActiveFlag(uint value)
    {
        _flags = (_flags & 0xFFFFFFFE) | (value & 1);
    }

    public uint GetLevel()
    {
        return (_flags & 0xFFFFFFFE) >> 1;
    }


    public void SetLevel(uint value)
    {
        // A level above 2^31 − 1 loses its top bit.
        _flags = (_flags & 1) | ((value << 1) & 0xFFFFFFFE);
    }


    public RecordHeader16 ReadFrom(BinaryReader reader)
    {
        this._flags = reader.ReadUInt32();

        this.Offset = reader.ReadUInt32();

        this.PrimaryBlock = new Record().ReadFrom(reader);

        this.SecondaryBlock = new Record().ReadFrom(reader);

        return this;
    }
}
