/*
 * Holds one binary record made of an Int16 index and three Single values, offsetX, offsetY and
 * scale, and writes them big-endian through WriteData; the length GetDataLength reports has to
 * match the bytes WriteData emits.
 */
using System;

using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class BinaryRecord2: BinaryRecord
{
    private Int16 index;

    private Single offsetX;

    private Single offsetY;

    private Single scale;

    [DefaultConstructor]
    public BinaryRecord2()
    {
        SetFlags(1062);
    }

    /// <summary>
    /// 14 is the byte count WriteData writes: 2 for the Int16 index plus 4 for each of the three
    /// Singles.
    /// </summary>
    public override int GetDataLength()
    {
        return 14;
    }

    public override int GetFixedLength()
    {
        return 7;
    }

    [Serialized]
    public Int16 Index
    {
        get
        {
            return this.index;
        }
        set
        {
            this.index = value;
        }
    }

    [Serialized]
    public Single OffsetX
    {
        get
        {
            return this.offsetX;
        }
        set
        {
            this.offsetX = value;
        }
    }

    [Serialized]
    public Single OffsetY
    {
        get
        {
            return this.offsetY;
        }
        set
        {
            this.offsetY = value;
        }
    }

    [Serialized]
    public Single Scale
    {
        get
        {
            return this.scale;
        }
        set
        {
            this.scale = value;
        }
    }

    /// <summary>
    /// Fields go out in a fixed order, index then offsetX, offsetY and scale, each as big-endian
    /// bytes; reordering them changes the record layout.
    /// </summary>
    protected override void WriteData(StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(this.Index));
        stream.Write(BigEndianConverter.GetBytesBigEndianSingle(this.OffsetX));
        stream.Write(BigEndianConverter.GetBytesBigEndianSingle(this.OffsetY));
        stream.Write(BigEndianConverter.GetBytesBigEndianSingle(this.Scale));
    }
}
