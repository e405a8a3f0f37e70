/// <summary>
/// Stores a cqs source, an alc layout and jpf options, and builds a new aqh from them on every
/// GetRange call.
/// </summary>
internal sealed class ResultFactory : IRangeSource
{
    private readonly alc layout;
    private readonly cqs source;
    private readonly jpf options;

    public ResultFactory(cqs source, alc layout, jpf options)
    {
        this.layout = layout;
        this.source = source;
        this.options = options;
    }

    public Drawable GetRange()
    {
        return new aqh(this.source, this.layout, this.options);
    }
}
