/// <summary>
/// A reference node that adds nothing to its base type.
/// </summary>
internal sealed class DefaultNode : ReferenceBase
{
	public DefaultNode()
	{
	}
}
