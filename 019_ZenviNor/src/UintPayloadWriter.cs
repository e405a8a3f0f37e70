/*
 * Casts the record to RawDataBuffer, passes its data to the writer and reports success.
 */
using System;
using System.IO;
using System.Data;

internal sealed class UintPayloadWriter:SizedRecordWriter3 {
    protected override System.Boolean WriteRecord(RecordBase3 record,System.IO.BinaryWriter writer) {
        RawDataBuffer buffer=(RawDataBuffer)record;
        writer.Write(buffer.GetData());
        return true;
    }
}
