/// <summary>
/// Implements IPsdExtension on top of ExtendedHandlerBase and adds no members.
/// </summary>
internal sealed class PsdExtensionBlock : ExtendedHandlerBase, IPsdExtension
{
	public PsdExtensionBlock() : base()
	{
	}
}
