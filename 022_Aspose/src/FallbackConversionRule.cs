/// <summary>
/// Sealed subclass of CompressionOptions that declares no members of its own.
/// </summary>
internal sealed class FallbackConversionRule : CompressionOptions
{
}
