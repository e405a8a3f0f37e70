/// <summary>
/// Matcher with a short code, a pattern and a length, which tests a document against a layer name.
/// </summary>
internal interface IStringMatcher
{
	short GetCode();

	string GetPattern();

	bool Matches(IDrawingDocument img, string layer);

	int GetLength();
}
