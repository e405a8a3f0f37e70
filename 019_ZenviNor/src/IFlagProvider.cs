/// <summary>
/// Answers a boolean flag query that takes a default value.
/// </summary>
internal interface IFlagProvider
{
	bool HasFlag(bool defaultValue);
}
