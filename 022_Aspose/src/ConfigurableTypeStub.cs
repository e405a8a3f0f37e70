/// <summary>
/// Sealed type over ArgbChannelShifts and ContextBase that adds no members.
/// </summary>
internal sealed class ConfigurableTypeStub : ArgbChannelShifts, ContextBase
{
}
