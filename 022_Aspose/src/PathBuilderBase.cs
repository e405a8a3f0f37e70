/// <summary>
/// Base for builders that turn a value and an element into LayoutElement arrays, sharing one
/// TextFrameSplitter.
/// </summary>
internal abstract class PathBuilderBase
{
    protected TextFrameSplitter splitter;

    public abstract LayoutElement[] BuildPoints(float value, LayoutElement element);

    protected PathBuilderBase(TextFrameSplitter splitter)
    {
        this.splitter = splitter;
    }
}
