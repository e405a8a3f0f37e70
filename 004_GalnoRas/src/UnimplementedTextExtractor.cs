/// <summary>
/// Text extractor that adds nothing to its base class.
/// </summary>
internal sealed class UnimplementedTextExtractor : TextExtractorBase
{
}
