/// <summary>
/// Sealed subclass of Sha1Hasher3 that adds nothing beyond a parameterless constructor.
/// </summary>
internal sealed class CustomNodeBase : Sha1Hasher3
{
	public CustomNodeBase() : base()
	{
	}
}
