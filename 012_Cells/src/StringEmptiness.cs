/// <summary>
/// Returns true for null or zero-length text; whitespace-only text counts as non-empty.
/// </summary>
internal sealed class StringEmptiness
{
	public static bool IsNullOrEmpty(string text)
	{
		return text == null || text.Length == 0;
	}
}
