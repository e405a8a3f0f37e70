/// <summary>
/// Describes every value as an empty string, ignoring the value it receives.
/// </summary>
internal sealed class NullDescriber : L7
{
	public string Describe(C7 value)
	{
		return string.Empty;
	}
}
