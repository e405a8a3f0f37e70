/// <summary>
/// Sealed type deriving from ArgbChannelShifts and ContextBase, with no members of its own.
/// </summary>
internal sealed class DefaultStrokeStyle : ArgbChannelShifts, ContextBase
{
}
