/*
 * Represents a resource holding a width and a line unit. It is serialized to JSON by opt-in and
 * written as three big-endian 16-bit values. The width is stored as a FixedPoint and must lie in
 * [0, 0.15]. A new instance starts at id 1009, width 0.15 and inches.
 */
using System;
using Newtonsoft.Json;
using JsonObject = Newtonsoft.Json.JsonObjectAttribute;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;
using JsonConstructor = Newtonsoft.Json.JsonConstructorAttribute;

using SelneNo;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class FixedWidthStroke : PsdResource
{
    [JsonProperty] private FixedPoint widthFixedNumber;

    /// <summary>
    /// This field is not marked for JSON itself; it is serialized through the Unit property.
    /// </summary>
    private LineUnit unitInstance;

    [JsonConstructor]
    public FixedWidthStroke()
    {
        SetId(1009);
        SetWidth(0.15);
        Unit = LineUnit.Inch;
    }

    public override int GetDataSize()
    {
        // Six bytes, matching the three 16-bit values that WriteContent writes.
        return 6;
    }

    public override int __nfa74e152abbf41e67f20c2b3()
    {
        return 5;
    }

    public double GetWidth()
    {
        return widthFixedNumber.ToDouble();
    }

    public void SetWidth(double value)
    {
        // Both ends are inclusive, so 0 and 0.15 pass while 0.16 throws.
        if (value < 0 || value > 0.15)
        {
            throw new ArgumentOutOfRangeException("value", "Value has to be from [0, 0.15] interval but was: " + value);
        }

        widthFixedNumber = new FixedPoint(value);
    }

    [JsonProperty]
    public LineUnit Unit
    {
        get { return unitInstance; }
        set { unitInstance = value; }
    }

    protected override void WriteContent(StreamContainer stream)
    {
        // The order is integer part, fraction part, then unit, each cast to ushort before
        // conversion.
        stream.Write(ByteOrderConverter.UInt16ToBigEndianBytes((ushort)widthFixedNumber.Integer));
        stream.Write(ByteOrderConverter.UInt16ToBigEndianBytes((ushort)widthFixedNumber.Fraction));
        stream.Write(ByteOrderConverter.UInt16ToBigEndianBytes((ushort)Unit));
    }
}
