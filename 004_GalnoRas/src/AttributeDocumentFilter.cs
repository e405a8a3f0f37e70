/*
 * Matches indexed documents that contain any word in a set of attribute words, and stores that set
 * in two binary forms. Save and the stream constructor use BinarySerializer, with a filter-kind
 * varint written first. Accept and Read use the codec, with a tag byte written first. Read expects
 * the DocumentFilterReader to have consumed that tag already, so it reads only the count and the
 * strings.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Search.Options;

/// <summary>
/// Filters documents whose indexed attributes match the specified attributes.
/// </summary>
internal sealed class AttributeDocumentFilter : DocumentFilter, ISearchDocumentFilter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] attributes;

	public AttributeDocumentFilter(string[] attributes)
	{
		this.attributes = attributes;
	}

	internal AttributeDocumentFilter(Stream stream)
	{
		attributes = BinarySerializer.ReadStrings(stream);
	}

    internal override FileFilterKind GetFilterType()
    {
        return FileFilterKind.AttributeFilter;
    }

	internal override bool MatchesFile(FileInfo file)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Returns true at the first attribute the index reports in the document, so the attributes
	/// combine as OR; an empty array matches nothing.
	/// </summary>
	internal override bool MatchesDocument(SearchIndex4 index, string documentKey)
	{
		var i = 0;
		while (i < attributes.Length)
		{
			var text = attributes[i];
			if (index.IsWordInDocument(documentKey, text))
				return true;
			i++;
		}
		return false;
	}

	internal override void Accept(BinaryStreamCodec codec)
	{
		codec.WriteByte(15);
		codec.WriteInt32(attributes.Length);
		for (var i = 0; i < attributes.Length; i++)
			codec.WriteUtf16String(attributes[i]);
	}

	internal override void Save(Stream stream)
	{
		BinarySerializer.WriteVarInt((int)GetFilterType(), stream);
		BinarySerializer.Write(attributes, stream);
	}

	internal static DocumentFilter Read(DocumentFilterReader reader)
	{
		var num = reader.GetCodec().ReadInt32();
		var array = new string[num];
		for (var i = 0; i < num; i++)
			array[i] = reader.GetCodec().ReadUtf16String();
		return new AttributeDocumentFilter(array);
	}

	/// <summary>
	/// Equivalence is order-sensitive and compares strings ordinally, so ["a","b"] differs from
	/// ["b","a"] and from ["A","b"].
	/// </summary>
	internal override bool IsEquivalentTo(DocumentFilter filter)
	{
		if (!(filter is AttributeDocumentFilter))
			return false;
		var other = (AttributeDocumentFilter)filter;
		if (attributes.Length != other.attributes.Length)
			return false;
		for (var i = 0; i < attributes.Length; i++)
			if (attributes[i] != other.attributes[i])
				return false;
		return true;
	}

	/// <summary>
	/// For ["a","b"] this builds "a, b" and returns "(Attributes: a, b)".
	/// </summary>
	public override string ToString()
	{
		var text = attributes[0];
		if (attributes.Length > 1)
			for (var i = 1; i < attributes.Length; i++)
				text = text + ", " + attributes[i];
		return "(Attributes: " + text + ")";
	}
}
