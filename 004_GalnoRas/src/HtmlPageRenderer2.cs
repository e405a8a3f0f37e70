/*
 * Base for renderers that write HTML pages and their resources. Resources are described through a
 * shared resource catalog. Their bytes go through an IResourceStreamFactory that must be assigned
 * with SetStreamFactory before any stream or URL helper runs. Page names are built from the
 * viewer's file name.
 */
#nullable enable

internal abstract class HtmlPageRenderer2 : PageStreamRendererBase, IResourceStreamFactoryHolder
{
    protected readonly GalnoRas.Viewer.Options.HtmlViewOptions htmlOptions;
    protected readonly IMessageLookup resourceNameProvider;

    private global::GalnoRas.Viewer.Interfaces.IResourceStreamFactory streamFactory;

    /// <summary>
    /// Every instance shares the ResourceFactory2 singleton as its catalog.
    /// </summary>
    protected readonly IResourceProvider resourceCatalog = ResourceFactory2.Instance;

    protected HtmlPageRenderer2(IDocumentViewer viewer, GalnoRas.Viewer.Options.HtmlViewOptions options) : base(viewer) {
        // Options are required; a null value fails here rather than later during rendering.
        if (options == null) {
            throw new global::System.ArgumentNullException("options");
        }

        htmlOptions = options;
        // The name formatter is seeded with the viewer's file name when the renderer is built, so
        // later file name changes are not picked up.
        resourceNameProvider = new PagePrefixFormatter(viewer.GetFileName());
    }

    public global::GalnoRas.Viewer.Interfaces.IResourceStreamFactory StreamFactory() {
        HtmlPageRenderer2 that = this;
        global::GalnoRas.Viewer.Interfaces.IResourceStreamFactory result = that.streamFactory;
        return result;
    }

    /// <summary>
    /// Must be called before CreateStream, CreateResourceUrl, ReleaseResource or SaveResource,
    /// which call the factory without a null check.
    /// </summary>
    public void SetStreamFactory(GalnoRas.Viewer.Interfaces.IResourceStreamFactory value) {
        streamFactory = value;
    }

    protected string ResolveResourceName(int pageNumber) {
        HtmlPageRenderer2 that = this;

        string result = that.resourceNameProvider.GetMessage(pageNumber);
        return result;
    }

    /// <summary>
    /// The stream is created, filled with the UTF-8 text, and then handed back to the factory for
    /// release, in that order.
    /// </summary>
    protected void SaveResource(int index, GalnoRas.Viewer.Results.Resource resource, string content) {
        global::System.IO.Stream stream = CreateStream(index, resource);
        Utf8Writer.WriteUtf8(content, stream);
        ReleaseResource(index, resource, stream);
    }

    /// <summary>
    /// The three Load overloads only differ in what identifies the resource: a path, a file type,
    /// or a format plus page number.
    /// </summary>
    protected GalnoRas.Viewer.Results.Resource LoadResource(string path, bool referenced) {
        GalnoRas.Viewer.Results.Resource result = resourceCatalog.CreateResource(path, referenced);
        return result;
    }

    protected GalnoRas.Viewer.Results.Resource LoadFileResource(GalnoRas.Viewer.FileType resourceType, bool referenced) {
        GalnoRas.Viewer.Results.Resource result = resourceCatalog.CreateResource(resourceType, referenced);
        return result;
    }

    protected GalnoRas.Viewer.Results.Resource LoadResourcePage(string format, int pageNumber, bool referenced) {
        GalnoRas.Viewer.Results.Resource result = resourceCatalog.CreateResource(format, pageNumber, referenced);
        return result;
    }

    protected global::System.IO.Stream CreateStream(int index, GalnoRas.Viewer.Results.Resource resource) {
        global::System.IO.Stream result =
            StreamFactory().CreateResourceStream(index, resource);
        return result;
    }

    /// <summary>
    /// The URL comes from the same factory that creates the streams.
    /// </summary>
    protected string CreateResourceUrl(int index, GalnoRas.Viewer.Results.Resource resource) {
        string result = StreamFactory().CreateResourceUrl(index, resource);
        return result;
    }

    protected void ReleaseResource(int index, GalnoRas.Viewer.Results.Resource resource, global::System.IO.Stream stream) {
        StreamFactory().ReleaseResourceStream(index, resource, stream);
    }
}
