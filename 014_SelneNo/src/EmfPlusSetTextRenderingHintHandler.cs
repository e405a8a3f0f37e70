/*
 * Handles an EMF+ SetTextRenderingHint record without touching the stream. ReadRecord only wraps
 * the incoming record in a typed EmfPlusSetTextRenderingHint and reads no bytes, and
 * InitializeWrite writes nothing.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

sealed class EmfPlusSetTextRenderingHintHandler : EmfPlusRecordSerializer
{
        public EmfPlusSetTextRenderingHintHandler()
        {
        }

        public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState objectState)
        {
                EmfPlusSetTextRenderingHint emfPlusRecord = new EmfPlusSetTextRenderingHint(record);

                record = emfPlusRecord;
                return true;
        }

        public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
        {
        }
}
