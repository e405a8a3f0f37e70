/*
 * Writes a size record as its width followed by its height, using BinaryWriter encoding for their
 * types.
 */
using System.IO;

internal sealed class SizeSerializer2 : CollectionWriterBase {
    internal override void WriteBinary(BinaryWriter writer, RecordBase7 record) {
        SizeRecord size = (SizeRecord)record;
        writer.Write(size.GetWidth());
        writer.Write(size.GetHeight());
    }
};
