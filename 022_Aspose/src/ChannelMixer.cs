/// <summary>
/// Sealed CommandNodeBase subclass with no members, so it adds nothing to its base.
/// </summary>
internal sealed class ChannelMixer : CommandNodeBase
{
}
