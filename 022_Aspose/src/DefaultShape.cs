/// <summary>
/// Empty sealed subclass of ImageCodecBase with no members of its own.
/// </summary>
internal sealed class DefaultShape : ImageCodecBase
{
}
