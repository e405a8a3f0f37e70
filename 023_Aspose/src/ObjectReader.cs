/*
 * Reads one record field by field in a fixed order into a new OUc built from the incoming record,
 * and returns it through the ref parameter. The int read fourth serves as the element count for
 * the next read and the paired-float array. Two later reads depend on values that were already
 * read.
 */
using System.IO;

internal sealed class ObjectReader : RecordReaderBase3
{
    public ObjectReader()
    {
    }

    internal override bool ReadRecord(ref EmfPlusRecord record, Stream stream)
    {
        OUc result = new OUc(record);
        BinaryReader reader = new BinaryReader(stream);
        result.d(reader.ReadInt32());
        result.d((FUu)reader.ReadUInt32());
        result.d(reader.ReadUInt32());
        result.v(reader.ReadInt32());
        result.d(Checksum.d(result.v(), reader));
        // Bit 0 of jnw gates this step; for example, a value of 3 runs it and a value of 2 skips
        // it.
        if (((uint)result.jnw() & 1) != 0)
        {
            result.d(Checksum.d(result.jny()));
        }

        result.d(ArrayReaders2.ReadSinglePairArray(result.v(), reader));
        // The trailing SourceKind is present only when job equals exactly 1.
        if (result.job() == 1u)
        {
            result.d((SourceKind)new CUf().xUyiFd(reader));
        }

        record = result;
        return true;
    }
}
