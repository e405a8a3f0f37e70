/*
 * A sealed ByteList built only from a length, over a fresh zero-filled buffer.
 */
using System.Xml.Serialization;

internal sealed class FixedByteList : ByteList
{
    public FixedByteList(int length) : base (length)
    {
    }
}
