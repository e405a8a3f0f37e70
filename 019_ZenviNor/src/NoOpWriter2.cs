/// <summary>
/// Strategy whose ApplyCore ignores the header and the state and does nothing.
/// </summary>
internal sealed class NoOpWriter2 : StrategyBase
{
	protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
	{
	}
}
