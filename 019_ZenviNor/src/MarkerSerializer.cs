/*
 * Writes an IntPair as its first value and then its second value. Any other object type makes the
 * cast throw.
 */
using System.IO;

internal sealed class MarkerSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase obj, BinaryWriter writer)
    {
        IntPair pair = (IntPair)obj;
        writer.Write(pair.GetFirstValue());
        writer.Write(pair.GetSecondValue());
    }
}
