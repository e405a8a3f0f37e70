/// <summary>
/// Search index that reads field text from a CharSource.
/// </summary>
internal interface IIndexStorage : ISearchIndex2
{
	void ReadFieldText(CharSource bitmap);
}
