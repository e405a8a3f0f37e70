/*
 * Matches files whose length lies in an inclusive min–max range. There are two serialization
 * paths: Save and the Stream constructor use variable-length longs, while Accept and FromReader
 * use a tag byte 10 followed by two fixed Int64 values.
 */
using GalnoRas.Search.Options;
using System;
using System.Globalization;
using System.IO;

sealed class FileLengthRangeFilter:DocumentFilter
{
private readonly long minLength;private readonly long maxLength;public FileLengthRangeFilter(long a0,long a1)
{
this.minLength=a0;this.maxLength=a1;
}

/// <summary>
/// Reads only the two bounds, so the caller must already have consumed the kind tag that Save
/// writes first.
/// </summary>
internal FileLengthRangeFilter(Stream a0)
{
this.minLength=BinarySerializer.ReadVarLong (a0);this.maxLength=BinarySerializer.ReadVarLong (a0);
}

internal override FileFilterKind GetFilterType()
{
return FileFilterKind.FileLengthRangeFilter;
}

internal override bool MatchesFile(FileInfo a0)
{
// Both ends are inclusive. With min 100 and max 200, lengths 100 and 200 match, while 99 and 201
// do not.
if(!(this.minLength>a0.Length))
{
if(!(this.maxLength<a0.Length))
{
return true;
}
}
return false;
}

internal override bool MatchesDocument(SearchIndex4 a0,string a1)
{
// This filter works only on file metadata, not on indexed content.
throw new NotSupportedException();
}

internal override void Accept(BinaryStreamCodec a0)
{
a0.WriteByte (10);
a0.WriteInt64 (minLength);
a0.WriteInt64 (maxLength);
}

internal override void Save(Stream a0)
{
BinarySerializer.WriteVarInt ((int)GetFilterType(),a0);
BinarySerializer.WriteVarLong (minLength,a0);
BinarySerializer.WriteVarLong (maxLength,a0);
}

internal static DocumentFilter FromReader(DocumentFilterReader a0)
{
// Reads only the two values, so the tag byte 10 written by Accept must already have been consumed.
var v=a0.GetCodec().ReadInt64();
var c=a0.GetCodec().ReadInt64();
return new FileLengthRangeFilter (v,c);
}

internal override bool IsEquivalentTo(DocumentFilter a0)
{
if(!(a0 is FileLengthRangeFilter))
{
return false;
}
var v=(FileLengthRangeFilter)a0;
return minLength==v.minLength&&maxLength==v.maxLength;
}

public override string ToString()
{
return string.Concat (new string[]{"(File length range: ",minLength.ToString (CultureInfo.CurrentCulture)," - ",maxLength.ToString (CultureInfo.CurrentCulture),")"});
}
}
