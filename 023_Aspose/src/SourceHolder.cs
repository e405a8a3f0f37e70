/// <summary>
/// Abstract base that holds a Bitmap3 set by the constructor through SetSource and replaceable
/// later; null is stored without a check.
/// </summary>
internal abstract class SourceHolder : RenderWriterBase
{
    private Bitmap3 source;

    protected SourceHolder(Bitmap3 source)
    {
        this.SetSource(source);
    }

    public Bitmap3 GetSource()
    {
        return this.source;
    }

    public void SetSource(Bitmap3 source)
    {
        this.source = source;
    }
}
