/*
 * Writes a ValuePair2 entity in binary, its first value followed by its second.
 */
using System.IO;

internal sealed class PointWriter4 : BinaryWritableBase
{
    /// <inheritdoc />
    internal override void WriteTo(KindedBase entity, BinaryWriter writer)
    {
        ValuePair2 pair = (ValuePair2)entity;
        writer.Write(pair.GetFirstValue());
        writer.Write(pair.GetSecondValue());
    }
}
