/*
 * Reads one block record from a binary stream: two unsigned 32-bit header values, three entries
 * decoded by one shared EntryReader2, and then a trailing byte payload that runs up to the end
 * offset block.d() reports.
 */
using System;
using System.IO;

internal sealed class BlockRecordReader : RecordReaderBase {
    public BlockRecordReader() {
    }

    internal override Record4 Read(BinaryReader reader) {
        RecordBlock block = new RecordBlock();
        block.d(reader.ReadUInt32());
        block.v(reader.ReadUInt32());
        EntryReader2 entryReader = new EntryReader2();
        block.d(new RecordEntry2[3]);
        block.kwf()[0] = (RecordEntry2)(object)entryReader.Read(reader);
        block.kwf()[1] = (RecordEntry2)(object)entryReader.Read(reader);
        block.kwf()[2] = (RecordEntry2)(object)entryReader.Read(reader);
        // The offset is absolute, so with d() at 100 and the stream at 60, 40 payload bytes
        // follow.
        long length = (long)(ulong)block.d() - reader.BaseStream.Position;
        if (length < 0) {
            throw new InvalidDataException();
        }
        long remaining = Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
        // A short stream yields fewer bytes instead of an exception.
        length = Math.Min(Math.Min(length, remaining), int.MaxValue);
        block.d(reader.ReadBytes((int)length));
        return block;
    }
}
