/// <summary>
/// Wraps another ParseContext consumer and forwards each Apply call to it unchanged; Wrap is a
/// static shorthand for the constructor.
/// </summary>
internal sealed class WidthVisitor : IConsumer<ParseContext>
{
    private readonly IConsumer<ParseContext> inner;

    public WidthVisitor(IConsumer<ParseContext> inner)
    {
        this.inner = inner;
    }

    public static IConsumer<ParseContext> Wrap(IConsumer<ParseContext> inner)
    {
        return new WidthVisitor(inner);
    }

    public void Apply(ParseContext context)
    {
        inner.Apply(context);
    }
}
