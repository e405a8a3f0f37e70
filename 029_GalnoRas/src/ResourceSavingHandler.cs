/*
 * Renders a page of the loaded document to SVG and routes every resource the save produces through
 * a callback. ResourceSaving sends the main SVG into an in-memory buffer. Each other resource gets
 * its own stream, registered with the page's releaser. After the save, FinishPage rewrites the
 * buffered SVG text and stores it as the page's own resource before the releaser is disposed.
 */
using System.IO;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class ResourceSavingHandler : SvgHtmlRenderer, IResourceSavingCallback
{
    private int _pageNumber;

    private NameCounter _nameCounter;

    private ResourceReleaser _releaser;

    private Stream _svgStream;

    private readonly WordDocumentLoader _loader;

    private WordDocumentLoader GetLoader()
    {
        return this._loader;
    }

    /// <summary>
    /// Page number, SVG buffer, counter and releaser must all be set before Save, because
    /// ZenbeMex calls ResourceSaving during Save and that callback reads all four.
    /// </summary>
    protected override void RenderPage(int pageNumber, Stream pageStream)
    {
        this._pageNumber = pageNumber;
        this._svgStream = new MemoryStream();
        // Both using blocks close only after FinishPage, so the page SVG is registered with the
        // releaser before that releaser is disposed.
        using (this._nameCounter = new NameCounter())
        {
            using (this._releaser = new ResourceReleaser(new ReleaseResourceStream(this.ReleaseResourceStream2)))
            {
                SvgSaveOptions svgSaveOptions = this.CreateSaveOptions(pageNumber);
                this.GetLoader().Payload().Save(pageStream, svgSaveOptions);
                this.FinishPage();
            }
        }
    }

    private SvgSaveOptions CreateSaveOptions(int pageIndex)
    {
        SvgSaveOptions svgSaveOptions = new SvgSaveOptions();
        svgSaveOptions.OptimizeOutput = true;
        svgSaveOptions.FitToViewPort = false;
        // Setting the callback to this object is what sends each resource into ResourceSaving.
        svgSaveOptions.ResourceSavingCallback = this;
        svgSaveOptions.UseHighQualityRendering = true;
        svgSaveOptions.ShowPageBorder = false;
        svgSaveOptions.ExportEmbeddedImages = false;
        svgSaveOptions.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;
        // PageSet is zero-based, so page 1 maps to index 0.
        svgSaveOptions.PageSet = new PageSet(pageIndex - 1);
        return svgSaveOptions;
    }

    public void ResourceSaving(ResourceSavingArgs args)
    {
        string extension = Path.GetExtension(args.ResourceFileName);
        if (extension == ".svg")
        {
            // The SVG buffer must stay open because FinishPage reads it after the save returns.
            args.KeepResourceStreamOpen = true;
            args.ResourceStream = this._svgStream;
            return;
        }
        // The flag marks metafile extensions (.wmf, .emf and .emz) and is passed on to
        // CreateResource.
        bool flag = extension == ".wmf" || extension == ".emf" || extension == ".emz";
        int index = this._nameCounter.Next(extension);
        Resource resource = this.CreateResource(extension, index, flag);
        string downloadLinkForPage = this.GetResourceUrl(this._pageNumber, resource);
        Stream stream = this.OpenResourceStream(this._pageNumber, resource);
        this._releaser.AddEntry(this._pageNumber, resource, stream);
        args.ResourceFileUri = downloadLinkForPage;
        args.ResourceStream = stream;
        // ZenbeMex must leave the stream open, since it is registered with the releaser above.
        args.KeepResourceStreamOpen = true;
        args.ResourceFileName = resource.FileName;
    }

    private void FinishPage()
    {
        string text = this.GetResourceName(this._pageNumber);
        // Reads the whole buffer as text; the replacements then use the page's resource name.
        string text2 = StreamExtensions.ReadAllText(this._svgStream, null);
        text2 = new TextReplacer().ApplyReplacements(text2, text);
        this.SaveSvg(text2);
        // The buffer is disposed only after its text has been written out as a resource.
        this._svgStream.Dispose();
    }

    private void SaveSvg(string html)
    {
        // Index 0 with no metafile flag identifies the page SVG itself rather than an extracted
        // resource.
        Resource resource = this.CreateResource(".svg", 0, false);
        Stream stream = this.OpenResourceStream(this._pageNumber, resource);
        StreamTextWriter.WriteUtf8(html, stream);
        this._releaser.AddEntry(this._pageNumber, resource, stream);
    }
}
