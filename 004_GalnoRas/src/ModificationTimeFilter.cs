/*
 * A file filter that accepts files whose last write time is at or before a fixed bound. It also
 * writes and reads that bound in two forms. Save writes the filter kind as a varint followed by
 * the time. Accept writes a tag byte followed by the time through a codec, and FromDocumentInfo
 * reads the time back from a reader's codec. Only file-level matching works; matching against an
 * index document throws NotSupportedException. Two filters are equivalent when both are of this
 * type and hold the same bound.
 */
using System;
using System.Globalization;
using System.IO;

using GalnoRas.Search.Options;

internal sealed class ModificationTimeFilter : DocumentFilter
{
    private readonly DateTime time;

    public ModificationTimeFilter(DateTime time) => this.time = time;

    internal ModificationTimeFilter(Stream stream) => this.time = BinarySerializer.ReadDateTime( stream );

    internal override FileFilterKind GetFilterType() { return FileFilterKind.ModificationTimeUpperBoundFilter; }

    internal override bool MatchesFile(FileInfo fileInfo)
    {
        // Only a strictly later write time fails, so a file written exactly at the bound is kept.
        if ( this.time < fileInfo.LastWriteTime )
            return false;

        return true;
    }

    internal override bool MatchesDocument(SearchIndex4 index, string filePath) { throw new NotSupportedException(); }

    internal override void Accept(BinaryStreamCodec writer)
    {
        writer.WriteByte( (byte) 5 );
        writer.WriteDateTime( this.time );
    }

    internal override void Save(Stream stream)
    {
        BinarySerializer.WriteVarInt( (int) this.GetFilterType(), stream );
        BinarySerializer.Write( this.time, stream );
    }

    internal static DocumentFilter FromDocumentInfo(DocumentFilterReader reader) => new ModificationTimeFilter( reader.GetCodec().ReadDateTime() );

    internal override bool IsEquivalentTo(DocumentFilter other)
    {
        if ( !( other is ModificationTimeFilter ) )
            return false;

        ModificationTimeFilter otherDocumentFilter = (ModificationTimeFilter) other;
        return this.time == otherDocumentFilter.time;
    }

    public override string ToString() => "(Modification time upper bound: " + this.time.ToString(CultureInfo.CurrentCulture) + ")";
}
