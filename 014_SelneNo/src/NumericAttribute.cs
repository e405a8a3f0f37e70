/*
 * Holds one double under a ClassIdentifier key. JSON serialisation is opt-in, so only the value
 * field is stored. In binary, WriteBody emits a 4-byte big-endian tag, the same number GetSize
 * returns, followed by the 8-byte big-endian double.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class NumericAttribute : KeyedStreamBlock
{
    [JsonProperty]
    private double value;

    internal NumericAttribute(ClassIdentifier key, double val) : base(key)
    {
        SetValue(val);
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    public double GetValue()
    {
        return value;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="val">The value.</param>
    public void SetValue(double val)
    {
        value = val;
    }

    public override int GetSize()
    {
        return 1685026146;
    }

    public override int GetAlignment()
    {
        return GetLength() + 8;
    }

    protected override void WriteBody(StreamContainer streamContainer)
    {
        // Twelve bytes in all, both parts big-endian whatever the machine byte order.
        streamContainer.Write(ByteOrderConverter.Int32ToBigEndianBytes(1685026146));
        streamContainer.Write(ByteOrderConverter.DoubleToBigEndianBytes(GetValue()));
    }
}
