/// <summary>
/// Subclasses TextExtractorBase without adding or overriding any members.
/// </summary>
internal sealed class NotImplementedTextRenderer : TextExtractorBase
{
}
