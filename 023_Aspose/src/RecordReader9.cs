/*
 * Decodes a record body into a RecordDecodeState wrapped around the incoming record and replaces
 * the caller's record with it. It always reports success.
 */
using System.IO;

    internal sealed class RecordReader9 : RecordReaderBase3
    {
      public RecordReader9() { }
      internal override bool TryReadRecord(ref EmfPlusRecord record, System.IO.Stream stream)
      {
        RecordDecodeState state = new RecordDecodeState(record);
        BinaryReader reader = new BinaryReader(stream);
        // The leading Int32 is stored first. Then the flags v() and d() pick whether the ibz()
        // point pairs are read as Int32, Int16 or Single values. The reader is not disposed,
        // because disposing a BinaryReader would also close the shared stream.
        state.d(reader.ReadInt32());
            if (state.v())
            {
                state.d(ArrayReaders2.ReadInt32PairArray(state.ibz(), reader));
            }
            else if (state.d())
            {
                state.d(ArrayReaders2.ReadInt16PairArray(state.ibz(), reader));
            }
            else
            {
                state.d(ArrayReaders2.ReadSinglePairArray(state.ibz(), reader));
            }
            record = state;
            return true;
        }
    }
