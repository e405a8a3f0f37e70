/// <summary>
/// Casts each header to PixelOffsetModeHolder and hands it, together with the state, to the
/// subclass's ProcessTyped.
/// </summary>
internal abstract class GenericHandlerBase : StrategyBase
{
	protected abstract void ProcessTyped(PixelOffsetModeHolder p0, RenderState11 p1);

	protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
	{
		ProcessTyped((PixelOffsetModeHolder)header, state);
	}
}
