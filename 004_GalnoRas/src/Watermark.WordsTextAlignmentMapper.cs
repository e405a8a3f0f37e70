/// <summary>
/// Adds nothing to TextAlignmentMapperBase, so every behavior is inherited.
/// </summary>
internal sealed class WordsTextAlignmentMapper : TextAlignmentMapperBase
{
}
