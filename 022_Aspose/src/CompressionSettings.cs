/// <summary>
/// Sealed CompressionBase subclass with no members, so it adds nothing to its base.
/// </summary>
internal sealed class CompressionSettings : CompressionBase
{
}
