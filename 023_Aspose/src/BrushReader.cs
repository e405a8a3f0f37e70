/*
 * Decodes a brush record from a binary stream by reading its parts strictly in stream order: two
 * 32-bit values cast to flags and kind, a header, a transform, a 32-bit value and a slot array,
 * then a payload and a layer. Each nested part is read by its own reader.
 */
using System.IO;

internal sealed class BrushReader : RecordReaderBase4
{
    public BrushReader()
    {
    }

    internal override Record3 ReadRecord(BinaryReader reader)
    {
        BrushData theRecord = new BrushData();

        theRecord.d((BrushFlags) reader.ReadUInt32());
        theRecord.d((BrushKind) reader.ReadUInt32());
        theRecord.d((BrushHeader) new BrushHeaderReader().ReadRecord(reader));
        theRecord.d((BrushTransform) new BrushTransformReader().ReadRecord(reader));
        theRecord.d(reader.ReadUInt32());
        theRecord.d(ArrayReaders2.ReadSlotArray(theRecord.ice(), reader));

        BrushPayload theData;
        // The path flag picks the payload reader; without it the bytes are read as an image
        // payload.
        if ((theRecord.d() & BrushFlags.BrushDataPath) == BrushFlags.BrushDataPath)
        {
            theData = (PathBrushPayload) new PathBrushReader().ReadRecord(reader);
        }
        else
        {
            theData = (ImageBrushPayload) new RecordReader8().ReadRecord(reader);
        }

        theRecord.d(theData);
        theRecord.d((BrushLayer) new LayerReader(theRecord.d()).ReadRecord(reader));
        return theRecord;
    }
}
