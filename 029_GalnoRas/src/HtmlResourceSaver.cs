/*
 * Renders one page of a loaded document to fixed-layout HTML and routes every resource the save
 * produces into streams from the resource factory. SavePage must run first for each page, because
 * it resets the per-page state that ResourceSaving relies on when the document library calls it
 * back during Save. That state is the index, CSS prefix, name counter, releaser and in-memory
 * content stream. The page HTML is captured in memory, then prefixed, post-processed and written
 * to its final stream. Every other resource goes straight to its own stream and is registered for
 * release.
 */
using ZenbeMex.Saving;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System.IO;
using System;

internal sealed class HtmlResourceSaver : IResourceSavingCallback
{
    private readonly ZenbeMex.Document document;

    private readonly HtmlViewOptions options;

    private readonly IResourceStreamFactory resourceStreamFactory;

    private readonly IResourceResolver resultContainer;

    private readonly ILabelProvider labelProvider;

    private readonly IDocumentSavingCallback savingCallback;

    /// <summary>
    /// This field and those below are overwritten by each SavePage call, so an instance handles one
    /// page at a time.
    /// </summary>
    private int pageIndex;

    private string cssPrefix;

    private NameCounter nameCounter;

    private ResourceReleaser resourceReleaser;

    private Stream contentStream;

    private Resource pageResource;

    /// <summary>
    /// Optional hook applied to the final HTML text after the prefix replacement. When it is null,
    /// the text is left unchanged.
    /// </summary>
    internal Func<string, string> htmlPostProcessor;

    public HtmlResourceSaver(ZenbeMex.Document document, HtmlViewOptions options, IResourceStreamFactory resourceStreamFactory, IResourceResolver resultContainer, ILabelProvider labelProvider, IDocumentSavingCallback savingCallback)
    {
        this.document = document;
        this.options = options;
        this.resourceStreamFactory = resourceStreamFactory;
        this.resultContainer = resultContainer;
        this.labelProvider = labelProvider;
        this.savingCallback = savingCallback;
    }

    public void SavePage(int pageIndex, PageSet pageSet, Stream pageStream)
    {
        this.pageIndex = pageIndex;
        // The page HTML is buffered here instead of going to its destination, because it must be
        // rewritten first.
        contentStream = new MemoryStream();
        cssPrefix = labelProvider.GetLabel(pageIndex);
        pageResource = resultContainer.GetResource(StringTable.Lookup(678503570), false);
        // PrependCssToPageResource runs inside these using blocks, so its final stream is
        // registered with the releaser while the releaser is still in scope.
        using (nameCounter = new NameCounter())
        using (resourceReleaser = new ResourceReleaser(new ReleaseResourceStream(resourceStreamFactory.ReleaseResourceStream)))
        {
            var saveOptions = CreateSaveOptions(pageSet);
            document.Save(pageStream, saveOptions);
            PrependCssToPageResource();
        }
    }

    public void ResourceSaving(ResourceSavingArgs e)
    {
        var extension = Path.GetExtension(e.ResourceFileName);

        // This extension is the same one used to look up pageResource, so the main page file is
        // redirected into contentStream under the page resource's file name.
        if (extension == StringTable.Lookup(678503570))
        {
            // Handle the main page resource.
            e.ResourceFileName = pageResource.FileName;
            e.ResourceStream = contentStream;
            // Left open so PrependCssToPageResource can read the HTML back after Save returns.
            e.KeepResourceStreamOpen = true;
            e.ResourceFileUri = resourceStreamFactory.CreateResourceUrl(pageIndex, pageResource);
        }
        else
        {
            // Handle all remaining resources.
            var isTextResource = extension == StringTable.Lookup(678684427) || extension == StringTable.Lookup(678684423) || extension == StringTable.Lookup(678684444);

            var resource = resultContainer.GetResource(extension,
                nameCounter.Next(extension),
                isTextResource);

            var resourceStream = resourceStreamFactory.CreateResourceStream(pageIndex, resource);
            var resourceUri = resourceStreamFactory.CreateResourceUrl(pageIndex, resource);

            // Register the resource stream for release.
            resourceReleaser.AddEntry(pageIndex, resource, resourceStream);

            e.ResourceStream = resourceStream;
            e.ResourceFileUri = resourceUri;
            e.ResourceFileName = resource.FileName;
            // The releaser owns and closes this stream, not ZenbeMex.
            e.KeepResourceStreamOpen = true;
        }
    }

    private HtmlFixedSaveOptions CreateSaveOptions(PageSet pageSet)
    {
        // Fonts, CSS, images and SVG are all exported as separate files instead of being embedded,
        // so each one passes through ResourceSaving. The CSS class prefix set below is the same
        // one later handed to TextReplacer.
        var result = new HtmlFixedSaveOptions
        {
            ShowPageBorder = false,
            UseTargetMachineFonts = options.ExcludeFonts,
            ResourceSavingCallback = this,
            ExportEmbeddedFonts = false,
            ExportEmbeddedCss = false,
            ExportEmbeddedImages = false,
            ExportEmbeddedSvg = false
        };

        result.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;
        result.CssClassNamesPrefix = cssPrefix;
        result.PageSet = pageSet;
        result.ProgressCallback = savingCallback;
        result.UpdateFields = false;
        result.RemoveJavaScriptFromLinks = options.RemoveJavaScript;

        return result;
    }

    private void PrependCssToPageResource()
    {
        // Convert content stream to text.
        var content = StreamExtensions.ReadAllText(contentStream, null);

        // Apply replacements using the CSS class names prefix.
        content = new TextReplacer().ApplyReplacements(content, cssPrefix);

        // Allow to modify content via delegate.
        if (htmlPostProcessor != null)
            content = htmlPostProcessor(content);

        // Copy content to the destination text resource file.
        SaveHtml(content);

        // Disposed here rather than by ZenbeMex, because KeepResourceStreamOpen left it open
        // for reading.
        contentStream.Dispose();
    }

    private void SaveHtml(string content)
    {
        // Opens a fresh factory stream for the page resource. The library never wrote to this
        // stream; it receives only the finished text.
        var destinationStream = resourceStreamFactory.CreateResourceStream(pageIndex, pageResource);

        // Save transformed HTML content to the destination resource file.
        StreamTextWriter.WriteUtf8(content, destinationStream);

        // Register the resource stream for release.
        resourceReleaser.AddEntry(pageIndex, pageResource, destinationStream);
    }
}
