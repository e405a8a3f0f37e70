/// <summary>
/// Abstract rendering target with two rendering paths that subclasses implement. Each public
/// wrapper calls one path with null FontProperties.
/// </summary>
internal abstract class ElementSink
{
    internal abstract void RenderCore(DocumentWriter3 writer, FontProperties fontProperties);

    protected abstract void RenderProtected(DocumentWriter3 writer, FontProperties fontProperties);

    protected ElementSink()
    {
    }

    /// <summary>
    /// Overrides of RenderCore must accept a null fontProperties, because this wrapper always
    /// passes null.
    /// </summary>
    internal void RenderPrimary(DocumentWriter3 writer)
    {
        RenderCore(writer, null);
    }

    internal void RenderSecondary(DocumentWriter3 writer)
    {
        RenderProtected(writer, null);
    }
}
