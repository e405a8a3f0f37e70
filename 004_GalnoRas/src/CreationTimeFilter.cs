/*
 * Keeps files whose creation time is at or after a fixed lower bound. The filter works only on
 * file-system entries, and MatchesDocument throws. It writes two serial forms: Accept puts a
 * one-byte tag and the date on a BinaryStreamCodec, while Save writes the filter kind as a varint
 * and then the date. The stream constructor and FromOptions read back only the date.
 */
using GalnoRas.Search.Options;
using System;
using System.Globalization;
using System.IO;

internal sealed class CreationTimeFilter : DocumentFilter
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] private readonly DateTime creationTimeLowerBound;

    public CreationTimeFilter(DateTime creationTimeLowerBound)
    {
        this.creationTimeLowerBound = creationTimeLowerBound;
    }

    internal CreationTimeFilter(Stream stream)
    {
        // Reads just the date, without the kind varint that Save writes before it.
        this.creationTimeLowerBound = BinarySerializer.ReadDateTime(stream);
    }

    internal override FileFilterKind GetFilterType => FileFilterKind.CreationTimeLowerBoundFilter;

    internal override bool MatchesFile(FileInfo fileInfo)
    {
        // The comparison is strict, so a file created exactly at the bound still matches.
        if (this.creationTimeLowerBound > fileInfo.CreationTime)
        {
            return false;
        }

        return true;
    }

    internal override bool MatchesDocument(SearchIndex4 index, string documentKey)
    {
        throw new NotSupportedException();
    }

    internal override void Accept(BinaryStreamCodec writer)
    {
        writer.WriteByte((byte)1);
        writer.WriteDateTime(this.creationTimeLowerBound);
    }

    internal override void Save(Stream stream)
    {
        BinarySerializer.WriteVarInt((int) this.GetFilterType, stream);
        BinarySerializer.Write(this.creationTimeLowerBound, stream);
    }

    internal static DocumentFilter FromOptions(DocumentFilterReader reader)
    {
        return new CreationTimeFilter(reader.GetCodec().ReadDateTime());
    }

    internal override bool IsEquivalentTo(DocumentFilter other)
    {
        if (!(other is CreationTimeFilter filter))
        {
            return false;
        }

        // Filters are equivalent only when both are CreationTimeFilter and their bounds are equal.
        return this.creationTimeLowerBound == filter.creationTimeLowerBound;
    }

    public override string ToString()
    {
        // The current culture is used, so the text varies by locale and is meant for display, not
        // parsing.
        return "(Creation time lower bound: " + this.creationTimeLowerBound.ToString(CultureInfo.CurrentCulture) + ")";
    }
}
