/// <summary>
/// Immutable pair of strings, each set once by the constructor.
/// </summary>
internal sealed class StringPair
{
	internal readonly string Left;

	internal readonly string Right;

	internal StringPair(string left, string right)
	{
		Left = left;
		Right = right;
	}
}
