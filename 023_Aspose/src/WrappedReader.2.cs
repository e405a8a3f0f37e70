/// <summary>
/// Wraps a source so that flush calls are passed through to it.
/// </summary>
[Category(CategoryKind.Internal)]
internal sealed class WrappedReader : Jt
{
    /// <summary>
    /// Hands the directory, start and length straight to the base constructor; nothing else is set
    /// here.
    /// </summary>
    public WrappedReader(TiffDirectory directory, int start, int length)
        : base(directory, start, length)
    {
    }

    [ConstructorMarker]
    protected WrappedReader()
    {
    }

    /// <summary>
    /// Each source passed in is wrapped in a new Wrapper, paired with the TiffDirectory read
    /// through the BufferWiper cast of this instance.
    /// </summary>
    protected override IFlushable WrapSource(IFlushable source)
    {
        return new Wrapper(source, ((BufferWiper)this).b);
    }

    [Category(CategoryKind.Internal)]
    private sealed class Wrapper : Ct<IFlushable>
    {
        public Wrapper(IFlushable source, TiffDirectory directory)
            : base(source, directory)
        {
        }

        public override void Flush()
        {
            // Forwards Flush to the object held in the base member d.
            this.d.Flush();
        }
    }
}
