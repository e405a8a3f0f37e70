/*
 * Combines several document filters with logical AND: a file or document passes only when every
 * element passes, checked in array order and stopping at the first failure, so an empty array
 * matches everything. Two serialized forms exist: Save and the Stream constructor use varint
 * counts, while Accept and ReadFilter use a marker byte and a fixed 32-bit count through the
 * codec.
 */
using System.Diagnostics;
using System.IO;
using GalnoRas.Search.Options;

internal sealed class CombinedDocumentFilter : DocumentFilter, ISearchDocumentFilter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly DocumentFilter[] _elements;

	public CombinedDocumentFilter(DocumentFilter[] elements)
	{
		_elements = elements;
	}

	/// <summary>
	/// Reads what Save writes after the filter type: a varint count, then that many nested filters
	/// loaded in sequence.
	/// </summary>
	internal CombinedDocumentFilter(Stream stream)
	{
		int elementCount = BinarySerializer.ReadVarInt(stream);
		_elements = new DocumentFilter[elementCount];

		for (int i = 0; i < elementCount; i++)
		{
			_elements[i] = DocumentFilter.Load(stream);
		}
	}

	internal override FileFilterKind GetFilterType() => FileFilterKind.CombiningAndFilter;

	internal override bool MatchesFile(FileInfo f)
	{
		for (int i = 0; i < _elements.Length; i++)
		{
			if (!_elements[i].MatchesFile(f))
			{
				return false;
			}
		}

		return true;
	}

	internal override bool MatchesDocument(SearchIndex4 index, string tag)
	{
		for (int i = 0; i < _elements.Length; i++)
		{
			if (!_elements[i].MatchesDocument(index, tag))
			{
				return false;
			}
		}

		return true;
	}

	internal override void Accept(BinaryStreamCodec codec)
	{
		codec.WriteByte(13);
		// The count is a fixed Int32 here, not a varint, matching the ReadInt32 in ReadFilter.
		codec.WriteInt32(_elements.Length);

		for (int i = 0; i < _elements.Length; i++)
		{
			_elements[i].Accept(codec);
		}
	}

	internal override void Save(Stream stream)
	{
		BinarySerializer.WriteVarInt((int)GetFilterType(), stream);
		BinarySerializer.WriteVarInt(_elements.Length, stream);

		for (int i = 0; i < _elements.Length; i++)
		{
			_elements[i].Save(stream);
		}
	}

	internal static DocumentFilter ReadFilter(DocumentFilterReader reader)
	{
		int len = reader.GetCodec().ReadInt32();
		DocumentFilter[] elements = new DocumentFilter[len];

		for (int i = 0; i < len; i++)
		{
			elements[i] = reader.ReadFilter();
		}

		return new CombinedDocumentFilter(elements);
	}

	/// <summary>
	/// Equivalence is positional: lengths must match and each pair at the same index must be
	/// equivalent, so reordered elements compare as not equivalent.
	/// </summary>
	internal override bool IsEquivalentTo(DocumentFilter filter)
	{
		if (filter is CombinedDocumentFilter)
		{
			CombinedDocumentFilter other = (CombinedDocumentFilter)filter;

			if (_elements.Length != other._elements.Length)
			{
				return false;
			}

			for (int i = 0; i < _elements.Length; i++)
			{
				if (!_elements[i].IsEquivalentTo(other._elements[i]))
				{
					return false;
				}
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Joins element texts with " AND " inside parentheses, e.g. elements A and B give "(A AND B)",
	/// and no elements give "()".
	/// </summary>
	public override string ToString()
	{
		string result = _elements.Length > 0 ? _elements[0].ToString() : string.Empty;

		if (_elements.Length > 1)
		{
			for (int i = 1; i < _elements.Length; i++)
			{
				result += " AND " + _elements[i].ToString();
			}
		}

		return "(" + result + ")";
	}
}
