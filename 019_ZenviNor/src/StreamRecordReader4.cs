/*
 * Reads a frame in a fixed order: a template through QuadIntReader, a 32-bit count, that many
 * pens, and then that many bytes as FlagKind values.
 */
using System;
using System.IO;

internal sealed class StreamRecordReader4 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        BinaryReader reader = new BinaryReader(stream);
        EquatableGroup group = new EquatableGroup(key);
        group.SetTemplate((GridBox)new QuadIntReader().ReadEntity(reader));
        group.SetFlags(reader.ReadUInt32());
        // The check only compares the count with the bytes left and runs only on seekable streams.
        if (stream.CanSeek && group.GetFlags() > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
        group.SetItems(RecordArrayReader.ReadPenArray(group.GetFlags(), reader));
        FlagKind[] values = new FlagKind[(int)group.GetFlags()];
        // Copying count bytes fills count elements only when FlagKind is one byte wide.
        Buffer.BlockCopy(reader.ReadBytes((int)group.GetFlags()), 0, values, 0, (int)group.GetFlags());
        group.SetValues(values);
        key = group;
        return true;
    }
}
