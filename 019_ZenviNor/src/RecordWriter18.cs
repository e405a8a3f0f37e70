/*
 * Writes a CacheEntry after the common header as a fixed sequence of fields, nested writers and
 * two block entries. Readers depend on this exact order. Each field's width follows its getter's
 * type through the BinaryWriter overload chosen.
 */
using System.IO;

internal sealed class RecordWriter18 : BinaryPayloadWriter
{
    internal override bool WriteBody(
      FileCacheKey record,
      BinaryWriter writer)
    {
        // Captured before the header is written, so both block entries record where this record
        // begins.
        long position = writer.BaseStream.Position;
        BinaryPayloadWriter.WriteHeader(record, writer);
        CacheEntry entry = (CacheEntry)record;
        new BrushWriter2().WriteTo(writer, entry.GetKey());
        writer.Write(entry.GetPriority());
        writer.Write(entry.GetSize());
        writer.Write(entry.GetFrequency());
        writer.Write(entry.GetRecency());
        writer.Write(entry.GetValue().GetId());
        writer.Write(entry.GetExpiry());
        writer.Write(entry.GetSliding());
        new StatisticsWriter().WriteBinary(writer, entry.GetDependency());
        new QuadWriter().WriteTo(writer, entry.GetOptions());
        // The created ticks go here, as the source usage of the first block; the policy goes after
        // the limit, as the usage of the second.
        writer.Write(entry.GetCreatedTicks());
        writer.Write(entry.GetAccessedTicks());
        writer.Write(entry.GetExpiresTicks());
        writer.Write(entry.GetLastTicks());
        writer.Write(entry.GetVersion());
        writer.Write(entry.GetWeight());
        writer.Write(entry.GetLimit());
        writer.Write((uint)entry.GetPolicy());
        writer.Write(entry.GetTag());
        writer.Write(entry.GetMark());
        writer.Write(entry.GetStamp());
        writer.Write(entry.GetSeal());
        // Each block entry repeats four values already written and takes the low 16 bits of
        // created ticks or policy as its mode; for example, 65537 gives 1.
        new BlockEntry(position, entry.GetRevision(), entry.GetAccessedTicks(), entry.GetExpiresTicks(), entry.GetLastTicks(), entry.GetVersion(), (ParameterMode)(ushort)entry.GetCreatedTicks()).WriteEntry(writer, entry.GetOnEvict());
        // The second block pairs tag, mark, stamp and seal with GetOnChange.
        new BlockEntry(position, entry.GetRevision(), entry.GetTag(), entry.GetMark(), entry.GetStamp(), entry.GetSeal(), (ParameterMode)(ushort)entry.GetPolicy()).WriteEntry(writer, entry.GetOnChange());
        return true;
    }
}
