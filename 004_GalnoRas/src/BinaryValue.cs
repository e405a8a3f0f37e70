/*
 * Wraps a byte-array value stored as an untyped object and renders it as a short display label.
 * Label works from Compute, which reads Payload(), and switches from a hex string to a length
 * summary for larger or null arrays.
 */
using System.Text;

internal sealed class BinaryValue : ValueHolder3<byte[]>
{
    private object value;

    public override ElementDataType Kind
    {
        get { return ElementDataType.Binary; }
    }

    public override byte[] Compute
    {
        get { return Payload(); }
    }

    public object GetValue()
    {
        return value;
    }

    private void SetValue(object newValue)
    {
        value = newValue;
    }

    public override void SetPayloadObject(object payload)
    {
        SetValue(payload);
    }

    public override string Label()
    {
        // Arrays of up to 16 bytes print as "0x" plus two uppercase hex digits per byte, so {0x0A,
        // 0xFF} gives "0x0AFF" and an empty array gives just "0x". A 17-byte array gives
        // "byte[17]", and null gives "byte[0]".
        if (Compute != null && Compute.Length <= 16)
        {
            StringBuilder builder = new StringBuilder("0x", Compute.Length + 2);
            for (int i = 0; i < Compute.Length; i++)
            {
                builder.Append(Compute[i].ToString("X2"));
            }
            return builder.ToString();
        }
        return string.Format("byte[{0}]", Compute != null ? Compute.Length : 0);
    }
}
