/*
 * Renders one page at a time to SVG. RenderPage saves the page through the viewer's payload, with
 * options that name this object as the resource callback, so ResourceSaving runs during Save. The
 * main SVG is captured in a memory stream, and every other resource gets its own stream and URI
 * and is registered with the releaser. After Save, ProcessSvg reads the captured SVG, applies text
 * replacements and stores the result as a resource. pageIndex, svgStream, nameCounter and releaser
 * are set at the start of each RenderPage for use by the callback.
 */
using System.IO;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class SvgPageSaver : SvgHtmlRenderer, IResourceSavingCallback
{
    /// <summary>
    /// The page index of the current processing page.
    /// </summary>
    private int pageIndex;

    private NameCounter nameCounter;

    private ResourceReleaser releaser;

    private Stream svgStream;

    #region Accessory properties

    private readonly WordDocumentViewer viewer;

    private WordDocumentViewer Viewer() => this.viewer;

    #endregion Accessory properties

    protected override void RenderPage(int pageIndex, Stream pageStream)
    {
        // Update current page number.
        this.pageIndex = pageIndex;

        this.svgStream = new MemoryStream();
        // The name counter and the releaser live only for this page. ProcessSvg has to run inside
        // the using block because SaveSvg still registers its stream with the releaser.
        using (this.nameCounter = new NameCounter())
        using (this.releaser = new ResourceReleaser(new ReleaseResourceStream(this.ReleaseResourceStream2)))
        {
            // Save converted page to Svg using library API.
            var saveOptions = this.CreateSaveOptions(pageIndex);
            this.Viewer().Payload().Save(pageStream, saveOptions);

            this.ProcessSvg();
        }
    }

    private SvgSaveOptions CreateSaveOptions(int pageIdx)
    {
        // ResourceSavingCallback = this sends each saved resource through ResourceSaving. PageSet
        // is built from the options, the page count and pageIdx.
        var saveOptions = new SvgSaveOptions
        {
            FitToViewPort = false,
            OptimizeOutput = true,
            ShowPageBorder = false,
            UseHighQualityRendering = true,
            ResourceSavingCallback = this,
            ExportEmbeddedImages = false,
            MetafileRenderingOptions = { RenderingMode = MetafileRenderingMode.Bitmap },
            PageSet = PageSetFactory.CreatePageSet(this.htmlOptions, this.Viewer().Payload().PageCount, pageIdx),
            UpdateFields = this.htmlOptions.WordProcessingOptions.UpdateFields,
            RemoveJavaScriptFromLinks = this.htmlOptions.RemoveJavaScript
        };
        return saveOptions;
    }

    /// <summary>
    /// Called when a resource of the svg is being saved.
    /// </summary>
    public void ResourceSaving(ResourceSavingArgs args)
    {
        string ext = Path.GetExtension(args.ResourceFileName);

        // In case of main image
        if (ext == StringTable.Lookup(678503570))
        {
            // The stream is kept open so that ProcessSvg can still read it after Save returns.
            args.ResourceStream = this.svgStream;
            args.KeepResourceStreamOpen = true;
            return;
        }

        int index = this.nameCounter.Next(ext);
        // Three looked-up extensions mark a resource as vector.
        bool isVector = (ext == StringTable.Lookup(678684427) || ext == StringTable.Lookup(678684423) || ext == StringTable.Lookup(678684444));

        // in case of other resources
        Resource resource = this.CreateResource(ext, index, isVector);
        Stream stream = this.OpenResourceStream(this.pageIndex, resource);
        string uri = this.GetResourceUrl(this.pageIndex, resource);

        // The stream is left open for the saving library and handed to the releaser together with
        // this page index.
        this.releaser.AddEntry(this.pageIndex, resource, stream);
        args.ResourceStream = stream;
        args.ResourceFileUri = uri;
        args.ResourceFileName = resource.FileName;
        args.KeepResourceStreamOpen = true;
    }

    private void ProcessSvg()
    {
        string svg = null;
        svg = StreamExtensions.ReadAllText(this.svgStream, null);
        string pageStyles = this.GetResourceName(this.pageIndex);
        svg = new TextReplacer().ApplyReplacements(svg, pageStyles);
        SaveSvg(svg);
        svgStream.Dispose();
    }

    private void SaveSvg(string content)
    {
        // The processed SVG is stored as resource index 0, with the main extension, as non-vector.
        var resource = this.CreateResource(StringTable.Lookup(678503570), 0, false);
        Stream stream = this.OpenResourceStream(this.pageIndex, resource);
        StreamTextWriter.WriteUtf8(content, stream);

        releaser.AddEntry(this.pageIndex, resource, stream);
    }
}
