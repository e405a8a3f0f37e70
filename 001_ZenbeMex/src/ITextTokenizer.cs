/// <summary>
/// Tokenizes a string against a char buffer and returns a ReadOnlyBuffer&lt;char&gt;.
/// </summary>
internal interface ITextTokenizer
{
	ReadOnlyBuffer<char> Tokenize(string text, ReadOnlyBuffer<char> buffer);
}
