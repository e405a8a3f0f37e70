using Aspose.PSD;

/// <summary>
/// The base of the raw data adapters: hands each piece on to the loader it wraps.
/// </summary>
internal abstract class PartialLoaderBase : IPartialRawDataLoader
{
    private readonly IPartialRawDataLoader target;

    protected PartialLoaderBase(IPartialRawDataLoader target)
    {
        this.target = target;
    }

    public virtual void Process(Rectangle rectangle, byte[] data, Point start, Point end)
    {
        this.target.Process(rectangle, data, start, end);
    }

    public virtual void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
    {
        this.target.Process(rectangle, data, start, end, loadOptions);
    }
}
