/*
 * Wraps a caller-supplied byte array as a binary record whose variable length is the array length
 * and whose fixed part is zero bytes; WriteData emits the whole array.
 */
using System;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class BinaryBlock : BinaryRecord
{
    [Serialized]
    private readonly byte[] data;

    [DefaultConstructor]
    internal BinaryBlock(byte[] a)
    {
        // Rejecting null here lets GetDataLength and WriteData rely on data being set; the array
        // is stored without copying, so later changes by the caller show through GetData.
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522748238));
        }

        data = a;
    }

    public byte[] GetData()
    {
        return data;
    }

    public override int GetDataLength()
    {
        return data.Length;
    }

    public override int GetFixedLength()
    {
        return 0;
    }

    protected override void WriteData(SelneNo.StreamContainer a)
    {
        a.Write(data);
    }
}
