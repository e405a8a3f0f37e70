/*
 * Writes a ThreeSlotKey as nine values, X, Y and Z of the first, then the second, then the third
 * slot, each in BinaryWriter's encoding for its type.
 */
using System.IO;

internal sealed class TransformWriter : EntityWriterBase
{
    internal override void WriteTo(System.IO.BinaryWriter writer, ShallowCloneable value)
    {
        ThreeSlotKey key = (ThreeSlotKey)value;
        writer.Write(key.GetFirstSlot().GetX());
        writer.Write(key.GetFirstSlot().GetY());
        writer.Write(key.GetFirstSlot().GetZ());
        writer.Write(key.GetSecondSlot().GetX());
        writer.Write(key.GetSecondSlot().GetY());
        writer.Write(key.GetSecondSlot().GetZ());
        writer.Write(key.GetThirdSlot().GetX());
        writer.Write(key.GetThirdSlot().GetY());
        writer.Write(key.GetThirdSlot().GetZ());
    }
}
