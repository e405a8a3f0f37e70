/*
 * Casts the record to TripleRecord, which throws InvalidCastException for any other type, and
 * writes its d, v and c values in that order.
 */
using System.IO;

    internal sealed class RecordWriter6 : RecordWriterBase2
    {
      public RecordWriter6() { }
      internal override void WriteTo(Record3 record, System.IO.BinaryWriter writer)
      {
            TripleRecord tripleRecord = (TripleRecord) record;
            writer.Write(tripleRecord.d());
            writer.Write(tripleRecord.v());
            writer.Write(tripleRecord.c());
        }
    }
