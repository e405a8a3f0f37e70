using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using GalnoRas.Search;
using System.Collections.Generic;

/// <summary>
/// Acts as a search operation that reports itself empty and describes itself as Dummy. Its two
/// text-match checks accept any input, while position lookup, chunk search, joining and enumeration
/// throw NotSupportedException.
/// </summary>
internal sealed class DummySearchIndex : SearchOperation
{
	[System.Runtime.CompilerServices.SpecialName]
	public override string Describe()
	{
		return @"Dummy";
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsEmpty()
	{
		return true;
	}

	public override bool IsMatchAt(int index)
	{
		throw new System.NotSupportedException();
	}

	public override SearchResult SearchChunk(ReaderWriterLockWrapper file, string query, SearchIndex4 textChecker, SearchOptions options, ChunkSearchToken chunkSearchToken, bool ignorePages)
	{
		throw new System.NotSupportedException();
	}

	public override SearchOperation Join(SearchQuery query, SearchOperation options)
	{
		throw new System.NotSupportedException();
	}

	public override IEnumerator<int> GetPositions()
	{
		throw new System.NotSupportedException();
	}

	/// <summary>
	/// Returning true for any arguments means no candidate is ever rejected here.
	/// </summary>
	public override bool TryMatchText(SearchLog sequence, int start, int sequenceLength, string value, int processedLength)
	{
		return true;
	}

	public override bool TryMatchTextSpans(SearchLog sequence, int start, int sequenceLength, string textWithoutSpaces, int[] totalLengthWithoutPadding)
	{
		return true;
	}
}
