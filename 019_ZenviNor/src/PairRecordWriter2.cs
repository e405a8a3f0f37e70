/*
 * Writes the aknd() value of a ValuePair3's first element and then its second; any other record
 * type fails the cast.
 */
using System.IO;

internal sealed class PairRecordWriter2 : CollectionWriterBase
{
    internal override void WriteBinary(BinaryWriter binaryWriter, RecordBase7 file)
    {
        ValuePair3 pair = (ValuePair3)(object)file;
        binaryWriter.Write(pair.GetFirst().aknd());
        binaryWriter.Write(pair.GetSecond().aknd());
    }
}
