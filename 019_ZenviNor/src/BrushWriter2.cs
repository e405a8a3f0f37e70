/*
 * Serializes a GridBox as X, Y, width and height, in that order; any other type throws
 * InvalidCastException.
 */
using System.IO;

internal sealed class BrushWriter2 : EntityWriterBase
{
    internal override void WriteTo(BinaryWriter binaryWriter, ShallowCloneable file)
    {
        GridBox box = (GridBox)(object)file;
        binaryWriter.Write(box.GetX());
        binaryWriter.Write(box.GetY());
        binaryWriter.Write(box.GetWidth());
        binaryWriter.Write(box.GetHeight());
    }
}
