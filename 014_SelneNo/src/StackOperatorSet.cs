/// <summary>
/// Stack operators that work on the operand stack from GetTextStyles and on the layer stack reached
/// through GetLayers. CreateFilter builds a named object, gives it a lexer made from the popped
/// operand, and pushes the result wrapped as a stream, so one filter's output can feed the next.
/// PopAndFlush pops a wrapper and flushes its lexer only when it is the same instance dcct returns.
/// </summary>
internal sealed class StackOperatorSet : ElementBase2
{
    public StackOperatorSet()
        : base(new PrefixedNameMatcher())
    {
    }

    public void PopAndFlush()
    {
        var ctx = this.GetTextStyles().Pop() as StreamWrapper;
        var top = this.GetLayers().dcct();
        if (ReferenceEquals(top, ctx))
        {
            ctx.GetSource().Flush();
        }
    }

    public void CreateFilter()
    {
        var ctx = NamedObjectFactory.CreateObjectFromName(this.GetTextStyles().bqub());
        ctx.Initialize(this.GetTextStyles());
        ctx.SetPalette(this.CreateLexer(this.GetTextStyles().Pop()));
        this.GetTextStyles().Push(WrapStream(ctx));
    }

    public void PushCurrent()
    {
        this.GetTextStyles().Push(this.GetLayers().dcct());
    }

    public void PushFalse()
    {
        this.GetTextStyles().Pop();
        this.GetTextStyles().Push(false);
    }

    /// <summary>
    /// A StreamWrapper yields its existing lexer, which lets a new filter read the previous
    /// filter's output. Operands of any other type give null.
    /// </summary>
    private PdfLexer CreateLexer(object stream)
    {
        if (stream is ByteText)
        {
            return new PdfLexer(stream as ByteText);
        }

        if (stream is ObjectArrayList)
        {
            return new PdfLexer(new ConfiguredSource(this.Document, stream as ObjectArrayList));
        }

        if (stream is StreamWrapper)
        {
            return (stream as StreamWrapper).GetSource();
        }

        return null;
    }

    /// <summary>
    /// The flag is true only when the object is an ImageBytesProvider.
    /// </summary>
    private static StreamWrapper WrapStream(PixelDataSource ctx)
    {
        return new StreamWrapper(new PdfLexer(new PixelDataStream(ctx)), ctx is ImageBytesProvider);
    }
}
