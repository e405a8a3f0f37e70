/// <summary>
/// Adds nothing to StrategyBase; all of its behaviour is inherited unchanged.
/// </summary>
internal sealed class UnsupportedEntityHandler : StrategyBase
{
}
