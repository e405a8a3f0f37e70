/*
 * Reads one cache-entry frame into a CacheEntry that wraps the incoming key, field by field in a
 * fixed order. It then reads the two DibImageBlock payloads that follow. The first block is
 * described by the accessed, expires and last ticks and the version, and the second by tag, mark,
 * stamp and seal. Both blocks take the same frame offset and the entry's revision.
 */
using System.IO;

internal sealed class SegmentReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey _object, Stream data)
    {
        // The offset handed to both blocks lies 8 bytes before where reading starts, so a stream
        // positioned below 8 gives a negative offset.
        long position = data.Position - 8L;
        var dataStream = new BinaryReader(data);

        var cursor = new CacheEntry(_object);
        // The read order must match the byte layout, because every read advances the stream and
        // reordering any line shifts all later fields.
        cursor.SetKey((GridBox) new QuadIntReader().ReadEntity(dataStream));
        cursor.SetPriority(dataStream.ReadInt32());
        cursor.SetSize(dataStream.ReadInt32());
        cursor.SetFrequency(dataStream.ReadInt32());
        cursor.SetRecency(dataStream.ReadInt32());
        cursor.SetValue(new ColorKey2(dataStream.ReadUInt32()));
        cursor.SetExpiry(dataStream.ReadInt32());
        cursor.SetSliding(dataStream.ReadInt32());
        cursor.SetDependency((AffineMatrix2) new Vector4Reader().ReadEntry(dataStream));
        cursor.SetOptions((PackedColor5) new RecordReader4().ReadEntity(dataStream));
        // The created ticks read here supply the mode of the first payload block.
        cursor.SetCreatedTicks(dataStream.ReadUInt32());
        cursor.SetAccessedTicks(dataStream.ReadUInt32());
        cursor.SetExpiresTicks(dataStream.ReadUInt32());
        cursor.SetLastTicks(dataStream.ReadUInt32());
        cursor.SetVersion(dataStream.ReadUInt32());
        cursor.SetWeight(dataStream.ReadInt32());
        cursor.SetLimit(dataStream.ReadInt32());
        cursor.SetPolicy((DibColorUsage) dataStream.ReadUInt32());
        cursor.SetTag(dataStream.ReadUInt32());
        cursor.SetMark(dataStream.ReadUInt32());
        cursor.SetStamp(dataStream.ReadUInt32());
        cursor.SetSeal(dataStream.ReadUInt32());

        DibImageBlock head = new DibImageBlock(position, cursor.GetRevision(), cursor.GetAccessedTicks(),
            cursor.GetExpiresTicks(), cursor.GetLastTicks(), cursor.GetVersion(), (ParameterMode) (ushort) cursor.GetCreatedTicks());
        // This payload must be read before the second one, since both consume the same stream in
        // sequence.
        cursor.SetOnEvict(head.ReadPayload(dataStream));

        // The mode comes from the policy value, narrowed to ushort before it is converted to
        // ParameterMode.
        DibImageBlock changeHeader = new DibImageBlock(position, cursor.GetRevision(), cursor.GetTag(),
            cursor.GetMark(), cursor.GetStamp(), cursor.GetSeal(), (ParameterMode) (ushort) (uint) cursor.GetPolicy());
        cursor.SetOnChange(changeHeader.ReadPayload(dataStream));
        _object = cursor;
        // Never returns false, so truncated data surfaces only as exceptions from the reads.
        return true;
    }
}
