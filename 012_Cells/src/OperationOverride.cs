/// <summary>
/// Copies from a source item solely through the base ysi implementation.
/// </summary>
internal sealed class OperationOverride : BaseItem
{
	internal override void ysi(BaseItem source, CopyContext context)
	{
		base.ysi(source, context);
	}
}
