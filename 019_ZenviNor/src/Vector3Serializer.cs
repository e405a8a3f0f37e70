/*
 * Writes an IntTriple3 item as its first, second and third values, in that order.
 */
using System.IO;

internal sealed class Vector3Serializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        IntTriple3 triple = (IntTriple3)item;
        writer.Write(triple.GetFirst());
        writer.Write(triple.GetSecond());
        writer.Write(triple.GetThird());
    }
}
