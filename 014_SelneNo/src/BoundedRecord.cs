/*
 * Holds a binary-serialized record: a rectangle kept as four edges, a flags byte, a Palette3 value
 * and a byte array, with get/set pairs over each field and over the rectangle as a whole.
 * WriteBody emits the base fields before this record's values, and Clone4 replaces the clone's
 * data with ArrayHelper2.CloneBytes applied to this record's data.
 */
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class BoundedRecord : ObjectHeader
{
    [Serialized]
    private int m_wTop;

    [Serialized]
    private int m_wLeft;

    [Serialized]
    private int m_wBottom;

    [Serialized]
    private int m_wRight;

    [Serialized]
    private byte m_oFlags;

    [Serialized]
    private Palette3 m_oPalette;

    [Serialized]
    private byte[] m_pData;

    [DefaultConstructor]
    public BoundedRecord()
        : base(36)
    {
    }

    public byte[] GetData2()
    {
        return m_pData;
    }

    public void SetData2(byte[] value)
    {
        m_pData = value;
    }

    public byte GetFlags3()
    {
        return m_oFlags;
    }

    public void SetFlags2(byte value)
    {
        m_oFlags = value;
    }

    public Palette3 GetPalette2()
    {
        return m_oPalette;
    }

    public void SetPalette2(Palette3 value)
    {
        m_oPalette = value;
    }

    public int GetTop2()
    {
        return m_wTop;
    }

    public void SetTop2(int value)
    {
        m_wTop = value;
    }

    public int GetLeft2()
    {
        return m_wLeft;
    }

    public void SetLeft2(int value)
    {
        m_wLeft = value;
    }

    public int GetBottom2()
    {
        return m_wBottom;
    }

    public void SetBottom2(int value)
    {
        m_wBottom = value;
    }

    public int GetRight2()
    {
        return m_wRight;
    }

    public void SetRight2(int value)
    {
        m_wRight = value;
    }

    /// <summary>
    /// Converts edges to origin plus size. For example, left 10, top 5, right 30 and bottom 25 give
    /// a rectangle at (10, 5) that is 20 by 20. SetBounds2 stores the edges back, so a rectangle
    /// from here round-trips.
    /// </summary>
    public Rectangle GetBounds4()
    {
        return new Rectangle(m_wLeft, m_wTop, m_wRight - m_wLeft, m_wBottom - m_wTop);
    }

    public void SetBounds2(Rectangle value)
    {
        m_wLeft = value.Left;
        m_wTop = value.Top;
        m_wRight = value.Right;
        m_wBottom = value.Bottom;
    }

    /// <summary>
    /// After the base fields, the palette goes out as one byte, then the flags, then top, left,
    /// bottom and right as big-endian 32-bit integers; the data array is not written here.
    /// </summary>
    internal override void WriteBody(StreamContainer stream)
    {
        WriteFields(stream);
        stream.WriteByte((byte)GetPalette2());
        stream.WriteByte(m_oFlags);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetTop2()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetLeft2()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetBottom2()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(GetRight2()));
    }

    internal override ObjectHeader Clone4()
    {
        var obj = (BoundedRecord)base.Clone();
        obj.SetData2(ArrayHelper2.CloneBytes(GetData2()));
        return obj;
    }
}
