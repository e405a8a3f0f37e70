/// <summary>
/// Sealed CodecBase3 subclass with no members, so it adds nothing to its base.
/// </summary>
internal sealed class FilterContext : CodecBase3
{
}
