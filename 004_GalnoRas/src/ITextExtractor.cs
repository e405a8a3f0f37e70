/// <summary>
/// Reports a page count and returns cached text for a page index that may be null.
/// </summary>
internal interface ITextExtractor
{
	int GetPageCount();

	string GetCachedText(int? pageIndex);
}
