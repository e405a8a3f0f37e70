/// <summary>
/// An abstract ImageDataWriter2 built from a RenderContext3 that adds a Describe method returning a
/// string.
/// </summary>
internal abstract class DescribedItem : ImageDataWriter2
{
    protected DescribedItem(RenderContext3 context)
        : base(context)
    {
    }

    internal abstract string Describe();
}
