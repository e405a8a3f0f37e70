/*
 * Represents a VBA reference of the Control kind, holding a library identifier, an object
 * identifier, an optional caption, 16 bytes of extra data and a cookie. ReadRecord fills these
 * through private setters while consuming the record field by field. WriteRecord emits the common
 * part through fjis, then the type code, then the extended body built from the same stored values.
 */
using System.Diagnostics;
using ZenbeMex.Vba;

internal class ControlReference : VbaReference
{
    internal ControlReference(string name) : base(name)
    {
    }
    internal override void WriteRecord(BinaryRecordWriter writer)
    {
        this.fjis(writer);
        writer.aeyq((ushort)Type);
        WriteExtendedRecord(writer);
    }
    internal void WriteExtendedRecord(BinaryRecordWriter writer)
    {
        // Each length field counts the identifier's bytes in the writer's encoding plus a fixed
        // amount. For example, a 40-byte library identifier gives 50 here, and a 40-byte object
        // identifier gives 70 below.
        int num = writer.GetEncoding().GetBytes(GetLibraryGuid()).Length + 10;
        writer.WriteInt(num);
        writer.WriteString(GetLibraryGuid());
        writer.WriteInt(0);
        writer.aeyq((short)0);
        writer.aeyq((ushort)48);
        num = writer.GetEncoding().GetBytes(GetObjectGuid()).Length + 30;
        writer.WriteInt(num);
        writer.WriteString(GetObjectGuid());
        writer.WriteInt(0);
        writer.aeyq((short)0);
        writer.aeyq(GetExtraData());
        writer.WriteInt(GetCookie());
    }

    internal override void ReadRecord(BinaryRecordReader2 blockReader)
    {
        // Length fields and fields with no stored counterpart are read and discarded, which keeps
        // the reader aligned with the record layout.
        blockReader.ReadInt32();
        SetLibraryGuid(blockReader.ReadPrefixedString());

        blockReader.ReadInt32();
        blockReader.ReadInt16();
        // The caption is optional and is read only when the peeked 16-bit value is 0x16; otherwise
        // reading continues with the following fields.
        if (blockReader.PeekUInt16() == 0x16)
        {
            SetCaption(blockReader.ReadStringPreferUnicode(0x16, 0x3E));
        }

        blockReader.ReadInt16();
        blockReader.ReadInt32();

        SetObjectGuid(blockReader.ReadPrefixedString());
        blockReader.ReadInt32();
        blockReader.ReadInt16();
        // Exactly 16 bytes are taken as extra data, which WriteExtendedRecord later passes to the
        // writer as is.
        SetExtraData(blockReader.ReadBytes(0x10));
        SetCookie(blockReader.ReadInt32());
    }

    public override VbaReferenceType Type
    {
        get
        {
            return VbaReferenceType.Control;
        }
    }
    public override string LibId
    {
        get
        {
            return GetLibraryGuid();
        }
    }
    internal string GetCaption()
    {
        return caption;
    }
    private void SetCaption(string value)
    {
        caption = value;
    }
    internal string GetLibraryGuid()
    {
        return libraryGuid;
    }
    private void SetLibraryGuid(string value)
    {
        libraryGuid = value;
    }
    internal string GetObjectGuid()
    {
        return objectGuid;
    }
    private void SetObjectGuid(string value)
    {
        objectGuid = value;
    }
    internal byte[] GetExtraData()
    {
        return extraData;
    }
    private void SetExtraData(byte[] value)
    {
        extraData = value;
    }
    private int GetCookie()
    {
        return cookie;
    }
    private void SetCookie(int value)
    {
        cookie = value;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string caption;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string libraryGuid;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string objectGuid;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] extraData;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int cookie;
}
