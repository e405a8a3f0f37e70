/// <summary>
/// Base for sinks that hold a BitmapSource2, set by the constructor and replaceable later through
/// SetSource.
/// </summary>
internal abstract class SourcedElement : Sink
{
    private BitmapSource2 source;

    protected SourcedElement(BitmapSource2 source)
    {
        this.SetSource(source);
    }

    public BitmapSource2 GetSource()
    {
        return this.source;
    }

    public void SetSource(BitmapSource2 value)
    {
        this.source = value;
    }
}
