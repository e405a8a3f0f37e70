/// <summary>
/// A session whose public constructor builds one RenderContext3 from d.caoq() and a LayoutModel
/// over it through chained private constructors. The layout goes to the base class, and both
/// objects are kept for the getters.
/// </summary>
internal sealed class ScopedRenderer : BaseSession
{
    private readonly LayoutModel layout;
    private readonly RenderContext3 context;
    public ScopedRenderer(ByteSource2 d, IRecordHandler e) : this(d, new RenderContext3(d.caoq()), e)
    {
    }
    private ScopedRenderer(ByteSource2 d, RenderContext3 e, IRecordHandler x) : this(d, e, new LayoutModel(e), x)
    {
    }
    private ScopedRenderer(ByteSource2 d, RenderContext3 e, LayoutModel x, IRecordHandler y) : base(d, x, y)
    {
        this.context = e;
        this.layout = x;
    }
    public LayoutModel GetLayout()
    {
        return this.layout;
    }
    public RenderContext3 GetContext()
    {
        return this.context;
    }
}
