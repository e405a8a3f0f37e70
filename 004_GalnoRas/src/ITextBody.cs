/// <summary>
/// Composite node whose subclasses return its paragraphs as an ItemBase array.
/// </summary>
internal abstract class ITextBody : CompositeNode4
{
	internal abstract ItemBase[] GetParagraphs();
}
