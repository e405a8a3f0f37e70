/*
 * Reads a gradient brush frame: a transform through QuadIntReader, then an unsigned 32-bit flags
 * value, then a pen array that RecordArrayReader reads using those flags, so the flags must be
 * read first.
 */
using System.IO;

internal sealed class UintRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey inputObject, Stream stream)
    {
        BinaryReader binaryReader = new BinaryReader(stream);
        GradientBrush gradientBrush = new GradientBrush(inputObject);
        gradientBrush.SetTransform(new QuadIntReader().ReadEntity(binaryReader));
        gradientBrush.SetFlags(binaryReader.ReadUInt32());
        gradientBrush.SetStops(RecordArrayReader.ReadPenArray(gradientBrush.GetFlags(), binaryReader));
        inputObject = gradientBrush;
        return true;
    }
}
