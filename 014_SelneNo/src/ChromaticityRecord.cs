/*
 * Holds two fixed-point values, each with two enum scales, and writes them as one record body.
 * WriteData emits eight big-endian 16-bit fields, which is 16 bytes in total and matches
 * GetDataLength. The serialized properties supply the values; the write order is fixed by
 * WriteData and not by the order in which the properties are declared.
 */
using SelneNo;

[Configuration(FormatKind.Psd)]
[Label]
internal sealed class ChromaticityRecord : BinaryRecord
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ChromaticityRecord" /> class.
    /// </summary>
    [DefaultConstructor]
    public ChromaticityRecord()
    {
        SetFlags(1005);
    }

    /// <summary>
    /// Gets the size of the record.
    /// </summary>
    public override int GetDataLength() { return 16; }

    public override int GetFixedLength() { return 5; }

    [Serialized]
    public FixedPoint FirstPoint { get; set; }

    [Serialized]
    public FixedPoint SecondPoint { get; set; }

    [Serialized]
    public HeaderVersion FirstScaleX { get; set; }

    [Serialized]
    public HeaderVersion SecondScaleX { get; set; }

    [Serialized]
    public ColorFormat FirstScaleY { get; set; }

    [Serialized]
    public ColorFormat SecondScaleY { get; set; }

    /// <summary>
    /// Writes the object to the selected stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected override void WriteData(StreamContainer stream)
    {
        // Fields are grouped per set, not in declaration order: integer part, fraction part,
        // ScaleX and ScaleY for the first set, then the same four for the second.
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)this.FirstPoint.IntegerPart));
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)this.FirstPoint.FractionPart));
        // Each enum value is cast to int and then narrowed to short, so only its low 16 bits are
        // written.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16((short)(int)this.FirstScaleX));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16((short)(int)this.FirstScaleY));
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)this.SecondPoint.IntegerPart));
        stream.Write(BigEndianConverter.GetBytesBigEndianUInt16((ushort)this.SecondPoint.FractionPart));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16((short)(int)this.SecondScaleX));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16((short)(int)this.SecondScaleY));
    }
}
