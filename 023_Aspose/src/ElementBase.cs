/// <summary>
/// Abstract base for elements whose subclasses supply Render and Arrange. It stores a palette
/// through GetMetadata and SetMetadata, and exposes a flag and call context through virtual
/// getters. Value is kept wrapped in a ContentHolder.
/// </summary>
[Category(CategoryKind.Element)]
internal abstract class ElementBase : StreamBase, Context2, ICodecBase, IImageStep
{
    private ContentHolder<ImageSource2> holder;

    private readonly bool isSet;
    private readonly CallContext callContext;
    private ColorPalette3 palette;

    public abstract void Render(ImageRegion region, IRegionMapper mapper);

    public abstract void Arrange(ImageRegion region, CallContext context, IProcessor processor);

    protected ElementBase()
    {
    }

    public virtual bool GetBounds()
    {
        return isSet;
    }

    public virtual CallContext GetCallContext()
    {
        return callContext;
    }

    public virtual ColorPalette3 GetMetadata()
    {
        return palette;
    }

    public virtual void SetMetadata(ColorPalette3 value)
    {
        palette = value;
    }

    [ArrayProperty]
    public virtual ImageSource2 Value
    {
        get
        {
            // Yields null until Value has been assigned, because the holder is created only by the
            // setter.
            return this.holder?.d();
        }
        set
        {
            this.holder = new ContentHolder<ImageSource2>(value);
        }
    }
}
