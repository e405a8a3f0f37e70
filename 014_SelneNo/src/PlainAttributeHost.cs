/// <summary>
/// Empty class marked with the Label attribute; it holds no state or behaviour.
/// </summary>
[Label]
internal sealed class PlainAttributeHost
{
	public PlainAttributeHost()
	{
	}
}
