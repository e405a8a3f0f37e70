/*
 * Abstract base whose subclasses write one RecordBase7 record to a BinaryWriter.
 */
using System.IO;

internal abstract class CollectionWriterBase
{
    internal abstract void WriteBinary(BinaryWriter writer, RecordBase7 record);
}
