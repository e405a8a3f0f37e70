/// <summary>
/// Represents a font collection header record that may point to a digital signature table.
/// </summary>
internal sealed class TableRecord
{
    private string _tag;
    private ushort _entryCount;
    private ushort _flags;
    private uint _offset;
    private uint[] _entries;
    private uint _reserved;
    private uint _size;
    private uint _checksum;
    private OpenTypeSignatureTable _payload;

    public string Tag2()
    {
        return _tag;
    }

    public void Tag2(string value)
    {
        _tag = value;
    }

    public ushort EntryCount2()
    {
        return _entryCount;
    }

    public void EntryCount2(ushort value)
    {
        _entryCount = value;
    }

    public ushort Flags2()
    {
        return _flags;
    }

    public void Flags2(ushort value)
    {
        _flags = value;
    }

    public uint Offset2()
    {
        return _offset;
    }

    public void Offset2(uint value)
    {
        _offset = value;
    }

    public uint[] Entries2()
    {
        return _entries;
    }

    public void Entries2(uint[] value)
    {
        _entries = value;
    }

    public uint Reserved2()
    {
        return _reserved;
    }

    public void Reserved2(uint value)
    {
        _reserved = value;
    }

    public uint Size2()
    {
        return _size;
    }

    public void Size2(uint value)
    {
        _size = value;
    }

    public uint Checksum()
    {
        return _checksum;
    }

    public void Checksum(uint value)
    {
        _checksum = value;
    }

    public OpenTypeSignatureTable Payload2()
    {
        return _payload;
    }

    public void Payload2(OpenTypeSignatureTable value)
    {
        _payload = value;
    }

    /// <summary>
    /// Reads fields in a fixed order from the reader's current position: entry count, flags, a
    /// 32-bit value stored as Offset2, then a uint array. Only when the entry count exceeds 1 does
    /// it read three more 32-bit values and possibly the payload.
    /// </summary>
    public void ReadFrom(TrueTypeReader input)
    {
        EntryCount2(input.ReadUInt16());
        Flags2(input.ReadUInt16());
        Offset2(input.ReadUInt32());
        // The value just stored by Offset2 is the argument of ReadUInt32Array, so it decides how
        // much is read before the next fields.
        Entries2(input.ReadUInt32Array(Offset2()));
        // With an entry count of 0 or 1 nothing more is read. Reserved2, Size2, Checksum and
        // Payload2 then keep their earlier values, which are zero and null on a new record.
        if (EntryCount2() > 1)
        {
            Reserved2(input.ReadUInt32());
            Size2(input.ReadUInt32());
            Checksum(input.ReadUInt32());

            // 1146308935 is the 'DSIG' tag.
            if (Reserved2() == 1146308935u && Size2() > 0u)
            {
                // The value read into Checksum serves as the reader position of the table body.
                // The position is not restored afterwards.
                input.SetPosition(Checksum());
                OpenTypeSignatureTable table = new OpenTypeSignatureTable();
                table.WriteRecordBody(input);
                Payload2(table);
            }
        }
    }
}
