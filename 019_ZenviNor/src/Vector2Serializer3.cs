/*
 * Writes a UintPair record to the BinaryWriter as its first value, then its second.
 */
using System.IO;

internal sealed class Vector2Serializer3 : CollectionWriterBase
{
    internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
    {
        UintPair pair = (UintPair)record;
        writer.Write(pair.GetFirst());
        writer.Write(pair.GetSecond());
    }
}
