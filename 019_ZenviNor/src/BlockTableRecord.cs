/*
 * Decodes one block table record into its table object and writes one back. ReadBody fills
 * TableObject and the private fields from the stream, and Process emits the block name,
 * scalability and zeroed fields.
 */
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class BlockTableRecord : BlockRecord3
{
    /// <summary>
    /// Value returned as the unique index. ReadBody appends its decimal text to anonymous block
    /// names, and it stays 0 unless SetUniqueIndex is called first.
    /// </summary>
    private int xrefDependentBit;
    private bool anonymous;
    private short flags;
    private string name;
    private long _xrefObjectHandle;

    public int GetUniqueIndex()
    {
        return xrefDependentBit;
    }

    public void SetUniqueIndex(int uniqueIndex)
    {
        xrefDependentBit = uniqueIndex;
    }

    public bool GetIsReserved()
    {
        return anonymous;
    }

    public void SetIsReserved(bool isReserved)
    {
        anonymous = isReserved;
    }

    public short GetReadFlags()
    {
        return flags;
    }

    private void SetReadFlags(short readFlags)
    {
        flags = readFlags;
    }

    public string GetReferenceName()
    {
        return name;
    }

    private void SetReferenceName(string referenceName)
    {
        name = referenceName;
    }

    public long GetValueOffset()
    {
        return _xrefObjectHandle;
    }

    private void SetValueOffset(long valueOffset)
    {
        _xrefObjectHandle = valueOffset;
    }

    public override void ReadBody()
    {
        CadBlockTableObject tableObject = TableObject;
        long handle = GetHandle2();
        tableObject.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        byte flagsVal = ReadByteValue();
        TableObject.BlockName = ReadStringWithLength(GetEncoding(), 32);
        string strNameForTrim = GetUniqueIndex().ToString();
        // The reference name keeps the name exactly as read, before any index suffix is added
        // below.
        SetReferenceName(TableObject.BlockName);
        // A null name becomes the index text. A name starting with '*' gets the index appended
        // unless it already ends with it: with index 5, "*U" becomes "*U5" and "*U5" is left
        // alone.
        if (TableObject.BlockName == null)
        {
            TableObject.BlockName = strNameForTrim;
        }
        else if (!TableObject.BlockName.EndsWith(strNameForTrim) && TableObject.BlockName.Length > 0 && TableObject.BlockName[0] == '*')
        {
            TableObject.BlockName += strNameForTrim;
        }

        SetReadFlags(ReadShortFromHandle());
        long hand = ReadCount();
        // Values at or above 0x40000000 keep only their low 30 bits, so 0x40000005 is stored as 5.
        // Smaller values are stored unchanged.
        SetValueOffset(hand >= 0x40000000L ? hand & 0x3FFFFFFFL : hand);

        // Bits of the first byte: 1 anonymous, 2 has attribute definitions, 4 external reference,
        // 8 loaded.
        GetTableObject().IsAnonymous = (flagsVal & 1) > 0;
        GetTableObject().HasAttDefs = (flagsVal & 2) > 0;

        CadBlockTableObject tableRecord = GetTableObject();
        bool isXRef = (flagsVal & 4) > 0;
        SetXRef(isXRef);
        tableRecord.BlockIsXRef = isXRef;
        SetLoaded((flagsVal & 8) > 0);
    }

    public override void Process(BitWriter5 writer)
    {
        reader.WriteByte(0);
        reader.WriteString(TableObject.BlockName, 32);
        // Flags are reset to 0 before writing, so flags read by ReadBody are not written back.
        SetReadFlags(0);
        reader.WriteShort(GetReadFlags());
        reader.WriteByte((byte)TableObject.BlockScalability);
        reader.WriteShort(0);
        reader.WriteByte(0);
        reader.WriteShort(0);
        reader.WriteByte(0);
    }

    public override void ReadExtraData(EntityCollection entities)
    {
    }
}
