/// <summary>
/// Abstract base holding a ContentSplitter for subclasses, which turn a size and a LayoutBox into
/// an array of LayoutBox segments.
/// </summary>
internal abstract class ShapeGeneratorBase
{
	protected ContentSplitter splitter;

	public abstract LayoutBox[] GenerateSegments(float size, LayoutBox box);

	protected ShapeGeneratorBase(ContentSplitter splitter)
	{
		this.splitter = splitter;
	}
}
