/// <summary>
/// Keeps a builder, context and options from construction and, on each BreakLine call, returns a
/// new VisitableBinding built from those three objects.
/// </summary>
internal sealed class SessionFactory : ILineBreaker
{
    private readonly Context3 context;
    private readonly DocumentBuilder2 builder;
    private readonly RenderOptions2 options;

    public SessionFactory(DocumentBuilder2 builder, Context3 context, RenderOptions2 options)
    {
        this.context = context;
        this.builder = builder;
        this.options = options;
    }

    public DrawingBuilder BreakLine()
    {
        return new VisitableBinding(builder, context, options);
    }
}
