/*
 * Writes a Coordinate2 as flags, then X, then Y; any reader must use that same order.
 */
using System.IO;

internal sealed class Point3DSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase value, BinaryWriter writer)
    {
        // The value must really be a Coordinate2, or this cast throws InvalidCastException.
        Coordinate2 coordinate = (Coordinate2)(object)value;
        writer.Write(coordinate.GetFlags());
        writer.Write(coordinate.GetX());
        writer.Write(coordinate.GetY());
    }
}
