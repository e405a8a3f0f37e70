//----------------------------------------------------------------------

//
// Not serializable.
//
internal abstract partial class ElementBuilder
{
    /// <summary>
    /// Context given at construction; it is readonly, unlike currentContext below, which can be
    /// reassigned.
    /// </summary>
    private readonly BuilderContext context;
    private BuilderContext currentContext;
    private ElementBuilder parent;
    private ElementCache cache;
    private ElementWriter writer;

    /// <summary>
    /// Each subclass builds one node from the serializer, context, attribute dictionary and
    /// options, and reports the outcome as a BuildResult.
    /// </summary>
    protected abstract BuildResult BuildNode(ISerializer serializer, BuilderContext context, System.Collections.IDictionary attributes, BuildOptions options);

    protected ElementBuilder(BuilderContext context)
    {
        this.context = context;
    }

}
//----------------------------------------------------------------------
