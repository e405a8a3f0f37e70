/*
 * Renders a page to SVG and stores its images and fonts as separate resources through the SVG save
 * callback. RenderPage creates a fresh name counter and releaser, then saves the payload with
 * options whose Callback is this object. OnImageResourceReady and OnFontResourceReady therefore
 * run during Save and rely on both being set. Each of them opens a resource stream and registers
 * it with the releaser under page 1.
 */
using SelneNo.FileFormats.Svg;
using SelneNo.ImageOptions;
using System.IO;
using System.Text;

/// @inheritdoc
internal sealed class SvgResourceHandler : SvgHtmlRenderer, ISvgResourceKeeperCallback
{
    private readonly SvgPageRenderer document;
    private NameCounter resourceCounter;
    private ResourceReleaser releaser;

    private SvgPageRenderer GetDocument() => document;

    protected override void RenderPage(int documentPageNumber, Stream svgStream)
    {
        // Next(ext) supplies the index that names each resource. The counter and the releaser are
        // both disposed when Save returns, so the callbacks work only inside it.
        resourceCounter = new NameCounter();
        using (resourceCounter)
        {
            releaser = new ResourceReleaser(new GalnoRas.Viewer.Interfaces.ReleaseResourceStream(ReleaseResourceStream2));
            using (releaser)
            {
                SvgOptions svgOptions = CreateSvgOptions();
                ((SelneNo.Image)GetDocument().Payload()).Save(svgStream, svgOptions);
            }
        }
    }

    /// @x Create new SVG options
    /// @returns SVG options
    private SvgOptions CreateSvgOptions()
    {
        return new SvgOptions()
        {
            Callback = this
        };
    }

    /// @inheritdoc
    public string OnImageResourceReady(byte[] data, SvgImageType imageType, string imageUri, ref bool embedAsBase64)
    {
        string ext = Path.GetExtension(imageUri);
        int index = resourceCounter.Next(ext);

        GalnoRas.Viewer.Results.Resource resource = CreateResource(ext, index, true);
        Stream stream = OpenResourceStream(1, resource);
        string uri = GetResourceUrl(1, resource);

        // Image bytes are written at once, and the returned uri is what the SVG markup references
        // instead of embedding the data.
        StreamExtensions.WriteBytes(stream, data);

        releaser.AddEntry(1, resource, stream);

        return uri;
    }

    /// @inheritdoc
    public void OnFontResourceReady(FontStoringArgs arg)
    {
        // When fonts are excluded, nothing is stored and no counter index is used.
        if (htmlOptions.ExcludeFonts)
        {
            arg.FontStoreType = FontStoreType.None;
            return;
        }

        string extension = Path.GetExtension(arg.SourceFontFileName);
        int index = resourceCounter.Next(extension);

        GalnoRas.Viewer.Results.Resource resource = CreateResource(extension, index, IsResourceEligible(extension));

        Stream stream = OpenResourceStream(1, resource);
        string fontFileUri = GetResourceUrl(1, resource);

        releaser.AddEntry(1, resource, stream);

        arg.FontStoreType = FontStoreType.Stream;
        // The stream stays open so the library can write the font into it, and the releaser
        // disposes it later.
        arg.DisposeStream = false;
        arg.DestFontStream = stream;
        arg.FontFileUri = fontFileUri;
    }

    ///@inheritdoc 
    public string OnSvgDocumentReady(byte[] data, string pageUri)
    {
        return Encoding.UTF8.GetString(data);
    }
}
