/// <summary>
/// Sealed subclass of ImageCodecBase that adds no members of its own.
/// </summary>
internal sealed class ExtraDerivedType : ImageCodecBase
{
}
