/*
 * Renders one document page as SVG and routes every resource the save produces into per-page
 * streams. Print sets the page number and a fresh in-memory CSS buffer, opens a resource counter
 * and a resource holder, then saves the document with options that name this object as the
 * resource callback. ResourceSaving sends CSS into the buffer and gives each other resource its
 * own stream registered with the holder. After the save, SaveCss rewrites font names in the
 * collected CSS and stores it as one more page resource.
 */
using System.IO;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class SvgResourceRenderer : SvgPageRenderer3, IResourceSavingCallback
{
    private int _pageNumber;
    private KeyOccurrenceCounter _resourceCounter;
    private ResourceHolder _fontStorage;
    private Stream _cssStream;
    private readonly WordDocumentLoader _documentLoader;

    private WordDocumentLoader GetDocumentLoader()
    {
        return _documentLoader;
    }

    protected override void Print(int pageNumber, Stream stream)
    {
        // ResourceSaving and SaveCss read _pageNumber and _cssStream during this call, so both
        // must be set before the save starts.
        _pageNumber = pageNumber;
        _cssStream = new MemoryStream();

        // A new counter for each page makes resource indices restart on every page, counted
        // separately per file extension.
        using (_resourceCounter = new KeyOccurrenceCounter())
        {

            using (_fontStorage = new ResourceHolder(new ReleaseResourceStream(ReleaseResource)))
            {
                SvgSaveOptions saveOptions = CreateSaveOptionsForPage(pageNumber);
                GetDocumentLoader().GetDocument().Save(stream, saveOptions);

                // SaveCss must run inside the holder's using block, since it registers the CSS
                // resource with _fontStorage.
                SaveCss();
            }
        }
    }

    private SvgSaveOptions CreateSaveOptionsForPage(int pageNumber)
    {
        var saveOptions = new SvgSaveOptions
        {
            FitToViewPort = false
        };

        saveOptions.OptimizeOutput = true;
        saveOptions.ExportEmbeddedImages = true;
        saveOptions.ShowPageBorder = false;
        saveOptions.UseHighQualityRendering = true;
        saveOptions.ResourceSavingCallback = this;
        saveOptions.ExportEmbeddedImages = false;
        saveOptions.MetafileRenderingOptions.RenderingMode = MetafileRenderingMode.Bitmap;
        saveOptions.PageSet = PageSetFactory.CreatePageSet(htmlOptions, GetDocumentLoader().GetDocument().PageCount, pageNumber);
        return saveOptions;
    }

    public void ResourceSaving(ResourceSavingArgs args)
    {
        string fileExtension = Path.GetExtension(args.ResourceFileName);

        if (fileExtension == ".css")
        {
            // CSS is collected in memory and saved as a part of the page.
            args.ResourceStream = _cssStream;
            args.KeepResourceStreamOpen = true;
            return;
        }
        // This gives the running index for this extension on the current page, and a .woff, .eot
        // or .ttf extension marks the resource as a font.
        int resourceIndex = _resourceCounter.Increment(fileExtension);
        bool isFont = false;
        if (fileExtension == ".woff" || fileExtension == ".eot" || fileExtension == ".ttf")
            isFont = true;
        var resource = LoadResourcePage(fileExtension, resourceIndex, isFont);
        var stream = CreateStream(_pageNumber, resource);
        string fileUri = CreateResourceUrl(_pageNumber, resource);


        _fontStorage.AddResource(_pageNumber, resource, stream);

        args.ResourceStream = stream;
        args.ResourceFileUri = fileUri;
        args.ResourceFileName = resource.FileName;
        // ZenbeMex must not close the stream, because it stays registered with the resource
        // holder until the end of Print.
        args.KeepResourceStreamOpen = true;
    }

    private void SaveCss()
    {
        string cssText = StreamHelpers2.ReadAllText(_cssStream, null);

        string urlPrefix = ResolveResourceName(_pageNumber);
        // Font references in the CSS are rewritten with the page's resolved resource name as
        // prefix.
        cssText = new FontNameRewriter().ReplaceFontNames(cssText, urlPrefix);
        SaveCss(cssText);

        _cssStream.Dispose();
    }

    private void SaveCss(string cssText)
    {
        var resource = LoadResourcePage(".css", 0, false);
        var stream = CreateStream(_pageNumber, resource);

        Utf8Writer.WriteUtf8(cssText, stream);


        _fontStorage.AddResource(_pageNumber, resource, stream);
    }
}
