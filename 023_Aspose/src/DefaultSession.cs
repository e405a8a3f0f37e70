/// <summary>
/// Adds no members to ProviderBase beyond an empty public constructor.
/// </summary>
internal sealed class DefaultSession : ProviderBase
{
	public DefaultSession()
	{
	}
}
