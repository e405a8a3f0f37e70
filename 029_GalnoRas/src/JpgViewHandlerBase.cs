/// <summary>
/// Base for JPG page renderers that keeps the caller's JpgViewOptions for subclasses and rejects
/// null options at construction.
/// </summary>
internal abstract class JpgViewHandlerBase : PageStreamRenderer2
{
    protected readonly GalnoRas.Viewer.Options.JpgViewOptions options;

    protected JpgViewHandlerBase(IViewerDocument document, GalnoRas.Viewer.Options.JpgViewOptions options)
      : base(document)
    {
        if (options == null)
            throw new System.ArgumentNullException(StringTable.Lookup(678677815));
        this.options = options;
    }
}
