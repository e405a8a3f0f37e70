/*
 * Filters files by a minimum length in bytes, inclusive, and supports two serialized forms. Save
 * writes the filter kind and the bound as variable-length numbers, matching the stream
 * constructor, while Accept writes a tag byte and a fixed 64-bit bound.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using GalnoRas.Search.Options;

internal sealed class FileLengthFilter2 : DocumentFilter
{
	public FileLengthFilter2(long lowerBound)
	{
		this.lowerBound = lowerBound;
	}

	internal FileLengthFilter2(Stream stream)
	{
		this.lowerBound = BinarySerializer.ReadVarLong(stream);
	}

	[SpecialName]
	internal override FileFilterKind GetFilterType()
	{
		return FileFilterKind.FileLengthLowerBoundFilter;
	}

	/// <summary>
	/// Example: a bound of 100 matches a 100-byte file and rejects a 99-byte one.
	/// </summary>
	internal override bool MatchesFile(FileInfo file)
	{
		return this.lowerBound <= file.Length;
	}

	/// <summary>
	/// Only file-level matching is available; index documents cannot be tested.
	/// </summary>
	internal override bool MatchesDocument(SearchIndex4 index, string path)
	{
		throw new NotSupportedException();
	}

	internal override void Accept(BinaryStreamCodec writer)
	{
		writer.WriteByte(8);
		writer.WriteInt64(this.lowerBound);
	}

	internal override void Save(Stream stream)
	{
		BinarySerializer.WriteVarInt((int)this.GetFilterType(), stream);
		BinarySerializer.WriteVarLong(this.lowerBound, stream);
	}

	internal static DocumentFilter FromSource(DocumentFilterReader reader)
	{
		// Reads the bound as a fixed 64-bit value, the width Accept writes.
		return new FileLengthFilter2(reader.xwc().ReadInt64());
	}

	internal override bool IsEquivalentTo(DocumentFilter other)
	{
		return other is FileLengthFilter2 && this.lowerBound == ((FileLengthFilter2)other).lowerBound;
	}

	public override string ToString()
	{
		return "(File length lower bound: " + this.lowerBound.ToString(CultureInfo.CurrentCulture) + ")";
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long lowerBound;
}
