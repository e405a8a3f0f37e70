internal sealed partial class DocumentWrapper : StyleBase
{
    /// <summary>
    /// Returns a new instance created from the given style.
    /// </summary>
    internal static DocumentWrapper FromSource(CssStyle source)
    {
        return new DocumentWrapper(source);
    }
}
