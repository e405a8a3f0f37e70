/*
 * Writes a reference-table record in fixed order: shared header, the reference through the brush
 * writer, primary and secondary counts, the index array, then the entry array. A reader must take
 * the fields in that order, and the method always returns true.
 */
using System.IO;

internal sealed class BmqWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey fileCacheKey, BinaryWriter binaryWriter) {
        BinaryPayloadWriter.WriteHeader(fileCacheKey, binaryWriter);
        ReferenceTable2 referenceTable = (ReferenceTable2)fileCacheKey;
        new BrushWriter2().WriteTo(binaryWriter, referenceTable.GetReference());
        binaryWriter.Write(referenceTable.GetPrimaryCount());
        binaryWriter.Write(referenceTable.GetSecondaryCount());
        BinaryArrayHelper.WriteUInt32Array(binaryWriter, referenceTable.GetIndices());
        ArrayWriters.WriteJsiArray(binaryWriter, referenceTable.GetEntries());
        return true;
    }
}
