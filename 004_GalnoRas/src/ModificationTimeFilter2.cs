/*
 * A document filter that keeps files whose last write time lies inside an inclusive start–end
 * range. The range is persisted in two forms. Save writes the filter kind as a varint and then
 * both times. Accept writes a one-byte tag of 6 and then both times through a codec. The stream
 * constructor and ReadFilter read only the two times, so the leading kind or tag must already have
 * been consumed. Matching against an index document is not supported.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Search.Options;

internal sealed class ModificationTimeFilter2 : DocumentFilter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DateTime startTime;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DateTime endTime;

    public ModificationTimeFilter2(DateTime startTime, DateTime endTime)
    {
        this.startTime = startTime;
        this.endTime = endTime;
    }

    internal ModificationTimeFilter2(Stream stream)
    {
        startTime = BinarySerializer.ReadDateTime(stream);
        endTime = BinarySerializer.ReadDateTime(stream);
    }

    [SpecialName]
    internal override FileFilterKind GetFilterType()
    {
        return FileFilterKind.ModificationTimeRangeFilter;
    }

    internal override bool MatchesFile(FileInfo file)
    {
        // Both bounds are inclusive. DateTime comparison uses ticks only and ignores DateTimeKind,
        // and LastWriteTime is in local time.
        return startTime <= file.LastWriteTime && endTime >= file.LastWriteTime;
    }

    internal override bool MatchesDocument(SearchIndex4 index, string documentKey)
    {
        throw new NotSupportedException();
    }

    internal override void Accept(BinaryStreamCodec codec)
    {
        codec.WriteByte((byte)6);
        codec.WriteDateTime(startTime);
        codec.WriteDateTime(endTime);
    }

    internal override void Save(Stream stream)
    {
        BinarySerializer.WriteVarInt((int)GetFilterType(), stream);
        BinarySerializer.Write(startTime, stream);
        BinarySerializer.Write(endTime, stream);
    }

    internal static DocumentFilter ReadFilter(DocumentFilterReader reader)
    {
        var dateTime = reader.GetCodec().ReadDateTime();
        var dateTime2 = reader.GetCodec().ReadDateTime();
        return new ModificationTimeFilter2(dateTime, dateTime2);
    }

    internal override bool IsEquivalentTo(DocumentFilter filter)
    {
        // Equivalence needs the same filter type and identical start and end times.
        return filter is ModificationTimeFilter2 other && startTime == other.startTime && endTime == other.endTime;
    }

    public override string ToString()
    {
        return "(Modification time range: " + startTime.ToString(CultureInfo.CurrentCulture) + " - " + endTime.ToString(CultureInfo.CurrentCulture) + ")";
    }
}
