/// <summary>
/// Keeps a list of record headers plus a resolution unit and horizontal and vertical DPI, and
/// writes them as big-endian data. WriteData writes the three settings and the entry count, then a
/// 4-byte size and a 1-byte owner for each entry, which is the layout GetDataLength measures.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ColorTableBlock : BinaryRecord
{
    private readonly System.Collections.Generic.List<RecordHeader> entries = new System.Collections.Generic.List<RecordHeader>();

    [Serialized]
    private int resolutionUnit = 1;

    [Serialized]
    private int horizontalDpi = 576;

    [Serialized]
    private int verticalDpi = 576;

    [DefaultConstructor]
    public ColorTableBlock()
    {
        SetFlags(1032);
    }

    [Serialized]
    public RecordHeader[] Entries
    {
        get
        {
            // Returns a new array on each call, so changing it leaves the stored list alone.
            return entries.ToArray();
        }

        set
        {
            // A null value leaves the list empty instead of throwing.
            entries.Clear();
            if (value != null)
            {
                entries.AddRange(value);
            }
        }
    }

    public int GetEntryCount()
    {
        return entries.Count;
    }

    public int GetResolutionUnit()
    {
        return resolutionUnit;
    }

    public void SetResolutionUnit(int value)
    {
        resolutionUnit = value;
    }

    public int GetHorizontalDpi()
    {
        return horizontalDpi;
    }

    public void SetHorizontalDpi(int value)
    {
        horizontalDpi = value;
    }

    public int GetVerticalDpi()
    {
        return verticalDpi;
    }

    public void SetVerticalDpi(int value)
    {
        verticalDpi = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDataLength()
    {
        // Four 4-byte fields plus 5 bytes per entry; for example, 3 entries give 16 + 15 = 31.
        return 16 + (entries.Count * 5);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFixedLength()
    {
        return 4;
    }

    protected override void WriteData(SelneNo.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(resolutionUnit));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(horizontalDpi));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(verticalDpi));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(entries.Count));
        foreach (var header in entries)
        {
            // The header count is scaled by 32, and the byte cast keeps only the low 8 bits of the
            // owner.
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(header.GetCount() * 32));
            stream.WriteByte((byte)header.GetOwner());
        }
    }
}
