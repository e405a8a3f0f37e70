/// <summary>
/// A mutable pair of two strings, both null until set.
/// </summary>
internal sealed class NameValuePair
{
	private string first;
	private string second;

	internal string GetFirst()
	{
		return first;
	}

	internal void SetFirst(string value)
	{
		first = value;
	}

	internal string GetSecond()
	{
		return second;
	}

	internal void SetSecond(string value)
	{
		second = value;
	}
}
