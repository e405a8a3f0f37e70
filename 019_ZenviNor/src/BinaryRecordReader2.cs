/*
 * Parses one layout record from a binary stream, reading each field in a fixed order and handing
 * nested parts to their own readers. The header flags decide how the extension and the footer are
 * read.
 */
using System.IO;

internal sealed class BinaryRecordReader2 : RecordParserBase {
    internal override KindedBase ReadPayload(BinaryReader reader) {
        LayoutRecord2 record = new LayoutRecord2();
        record.SetHeader((BrushDataFlags)reader.ReadUInt32());
        record.SetLayout((WrapMode4)reader.ReadUInt32());
        record.SetParent((CmykColor3)new FourByteReader().ReadPayload(reader));
        record.SetStyle((FloatPair)new PointPairReader().ReadPayload(reader));
        record.SetFlags(reader.ReadUInt32());
        // The flags value read just before is the argument to the array reader, so it must be set
        // before this call.
        record.SetChildren(RecordArrayReaders.ReadRecordArray(record.GetFlags(), reader));
        ThrowingCounter extension;
        // When the path bit is set, PayloadReader10 reads the extension; otherwise the
        // length-prefixed reader does.
        if ((record.GetHeader() & BrushDataFlags.BrushDataPath) == BrushDataFlags.BrushDataPath) {
            extension = (RankedValue)new PayloadReader10().ReadPayload(reader);
        } else {
            extension = (Snapshot2)new LengthPrefixedReader().ReadPayload(reader);
        }
        record.SetExtension(extension);
        record.SetFooter((CompositeKey)new BrushDataReader2(record.GetHeader()).ReadPayload(reader));
        return record;
    }
};
