/*
 * Writes a record by first calling BinaryRecord.d with the same record and writer, then appending
 * one unsigned 32-bit value taken from the record cast to DecodeState.
 */
using System.IO;

sealed class BinaryRecordWriter : BinaryRecord
{
    public BinaryRecordWriter ()
    {
    }

    internal override bool WriteValue (Record2 record, BinaryWriter writer)
    {
        BinaryRecord.d (record, writer);
        DecodeState state = (DecodeState) record;
        writer.Write ((uint) state.d ());

        return true;
    }
}
