/// <summary>
/// Save options for DocumentFormat.Xps. The constructor creates a RenderOptions5 with bnfh(true),
/// CopyFrom also takes the render options when the source is an XpsHandler, and AsXpsLayer returns
/// the given options cast or a new default.
/// </summary>
internal sealed class XpsHandler : BaseWriter
{
    public XpsHandler()
    {
        barr = DocumentFormat.Xps;
        aeuz = new RenderOptions5();
        aeuz.bnfh(true);
    }

    internal override void CopyFrom(SaveOptions options)
    {
        base.CopyFrom(options);
        if (options is XpsHandler)
        {
            XpsHandler source = (XpsHandler)options;
            aeuz = source.aeuz;
        }
    }

    internal static XpsHandler AsXpsLayer(SaveOptions options)
    {
        if (options is XpsHandler)
            return (XpsHandler)options;
        return new XpsHandler();
    }
}
