/*
 * Decodes a frame into a CellKey: five unsigned 32-bit fields, then a nested owner entry, then a
 * payload read through a DibImageBlock.
 */
using System.IO;

internal sealed class ExtendedRecordReader9 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey inputObject, Stream stream)
    {
        // Takes the frame start as eight bytes before the current position; this start is passed
        // to the image block along with the fields just read.
        long startPosition = stream.Position - 8;
        CellKey cellKey = new CellKey(inputObject);
        BinaryReader binaryReader = new BinaryReader(stream);
        cellKey.SetRow(binaryReader.ReadUInt32());
        cellKey.SetColumn(binaryReader.ReadUInt32());
        cellKey.SetLevel(binaryReader.ReadUInt32());
        cellKey.SetIndex(binaryReader.ReadUInt32());
        cellKey.SetMask(binaryReader.ReadUInt32());
        cellKey.SetOwner(new RecordReader21().ReadEntry(binaryReader));
        DibImageBlock imageBlock = new DibImageBlock(startPosition, cellKey.GetRevision(), cellKey.GetColumn(), cellKey.GetLevel(), cellKey.GetIndex(), cellKey.GetMask(), default(ParameterMode));
        cellKey.SetExtra(imageBlock.ReadPayload(binaryReader));
        inputObject = cellKey;
        return true;
    }
}
