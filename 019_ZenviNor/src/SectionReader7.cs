/*
 * Replaces the incoming header with a DrawClosedCurveRecord read from the stream: a float scale,
 * an int count, then count pairs whose type follows the record's flags: int32 when locked, else
 * int16 when visible, else float.
 */
using System.IO;

internal sealed class SectionReader7
    : StreamHeaderCodec {
    internal override bool ReadInto(ref PacketHeader3 obj, global::System.IO.Stream stream) {
        var tableHeader = new DrawClosedCurveRecord(obj);
        var dataStraem = new BinaryReader(stream);
        tableHeader.SetScale(dataStraem.ReadSingle());
        int level = dataStraem.ReadInt32();
        tableHeader.SetLevel(level);
        if (tableHeader.IsLocked()) {
            // Each int32 pair is 8 bytes; the size check runs before any pair is read.
            EnsureAvailable(level, 8, stream);
            tableHeader.SetItems(RecordArrayReaders.ReadInt32PairArray(tableHeader.GetLevel(), dataStraem));
        } else if (tableHeader.IsVisible()) {
            EnsureAvailable(level, 4, stream);
            tableHeader.SetItems(RecordArrayReaders.ReadInt16PairArray(tableHeader.GetLevel(), dataStraem));
        } else {
            EnsureAvailable(level, 8, stream);
            tableHeader.SetItems(RecordArrayReaders.ReadSinglePairArray(tableHeader.GetLevel(), dataStraem));
        }

        // The caller's header is replaced only after every read succeeded.
        obj = tableHeader;
        return true;
    }

    private static void EnsureAvailable(int count, int itemSize, Stream stream) {
        if (count < 0) {
            throw new InvalidDataException();
        }

        // The long product keeps large counts from overflowing: 300,000,000 pairs of 8 bytes is
        // 2.4 billion, past int.MaxValue. Streams that cannot seek skip the size check.
        if (stream.CanSeek && (long)count * itemSize > stream.Length - stream.Position) {
            throw new EndOfStreamException();
        }
    }
}
