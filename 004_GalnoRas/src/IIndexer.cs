/// <summary>
/// Search index that writes terms, hits, and code-point arrays starting at an offset.
/// </summary>
internal interface IIndexer : ISearchIndex2
{
	void WriteTerm(ZipEntryInfo image);

	void WriteHit(ZipEntryInfo image);

	void WriteCodePoints(int[] rgbArray, int offset);
}
