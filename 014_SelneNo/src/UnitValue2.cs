/*
 * Stores a number with a measurement unit. Its two marked fields go to JSON, and WriteBody writes
 * a 16-byte big-endian body: the constant that GetSize returns, the unit as a 32-bit int, then the
 * value as a double.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class UnitValue2 : KeyedStreamBlock
{
    [JsonProperty]
    private MeasureUnit unitType;
    [JsonProperty]
    private double value;

    internal UnitValue2(ClassIdentifier classId, double amount, MeasureUnit unit) : base(classId)
    {
        this.SetValue(amount);
        this.SetUnitType(unit);
    }

    public MeasureUnit GetUnitType() => this.unitType;

    public void SetUnitType(MeasureUnit unit)
    {
        this.unitType = unit;
    }

    public double GetValue() => this.value;

    public void SetValue(double amount)
    {
        this.value = amount;
    }

    [SpecialName]
    public override int GetSize() => 1433302086;

    /// <summary>
    /// The 4 and the 8 match the unit int and the double that WriteBody writes after the constant.
    /// </summary>
    [SpecialName]
    public override int GetAlignment() => this.GetLength() + 4 + 8;

    protected override void WriteBody(StreamContainer container)
    {
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(1433302086));
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)this.GetUnitType()));
        container.Write(ByteOrderConverter.DoubleToBigEndianBytes(this.GetValue()));
    }
}
