/*
 * Writes a payload-holder record's body as its payload cast to one 32-bit integer, always
 * returning true.
 */
using System.IO;

internal sealed class EtyWriter : SizedRecordWriter3 {
    protected override bool WriteRecord(RecordBase3 recordBase, BinaryWriter binaryWriter) {
        PayloadHolder3 payloadHolder = (PayloadHolder3)recordBase;
        binaryWriter.Write((int)payloadHolder.GetPayload());
        return true;
    }
}
