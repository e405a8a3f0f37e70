/*
 * Saves one page of the document held by the view handler as SVG. The exporter acts as the
 * library's resource callback, so images and fonts are written to separate per-page resource
 * streams rather than embedded. SaveOnePage sets the page number, a fresh per-extension counter
 * and a fresh resource holder, then calls Save. The callbacks that Save raises read those fields,
 * so the resources belong to the page being saved. When the page is done, the holder is disposed
 * before the counter.
 */
using System.Diagnostics;
using System.IO;
using GalnoRas.Viewer.Interfaces;
using ImageOptions = SelneNo.ImageOptions;
using SvgImageType = SelneNo.FileFormats.Svg.SvgImageType;
using FontStoringArgs = SelneNo.FileFormats.Svg.FontStoringArgs;
using FontStoreType = SelneNo.FileFormats.Svg.FontStoreType;
using ISvgResourceKeeperCallback = SelneNo.FileFormats.Svg.ISvgResourceKeeperCallback;

/// <summary>
/// Converts the image to SVG file.
/// </summary>
internal sealed class SvgDocumentExporter : SvgPageRenderer3, ISvgResourceKeeperCallback
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ImageViewHandler viewHandler;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int pageNumber;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private KeyOccurrenceCounter extensionCounter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ResourceHolder resourceHolder;

    private ImageViewHandler ViewHandler
    {
        get
        {
            return viewHandler;
        }
    }

    protected override void SaveOnePage(int pageNumber, Stream outputStream)
    {
        // This must be set before Save, because the callbacks raised during Save build resource
        // streams and paths from this page number.
        this.pageNumber = pageNumber;

        extensionCounter = new KeyOccurrenceCounter();
        using (extensionCounter)
        {
            resourceHolder = new ResourceHolder(new ReleaseResourceStream(ReleaseResource));
            using (resourceHolder)
            {
                var imageOptions = GetImageOptions();

                ViewHandler.GetDocument().Save(outputStream, imageOptions);
            }
        }
    }

    private ImageOptions.SvgOptions GetImageOptions()
    {
        var imageOptions = new ImageOptions.SvgOptions();
        imageOptions.VectorRasterizationOptions = ViewHandler.CreateRasterizationOptions();
        // Pointing the callback at this instance is what makes the resource methods below run
        // while Save is in progress.
        imageOptions.Callback = this; // callback for handling
        return imageOptions;
    }

    #region ISvgResourceKeeperCallback Members

    public string OnImageResourceReady(byte[] data, SvgImageType type, string suggestedFileName, ref bool useEmbeddedImage)
    {
        // Setting this to false makes the SVG refer to the image through the returned path instead
        // of embedding its bytes.
        useEmbeddedImage = false;
        string extension = Path.GetExtension(suggestedFileName);

        int index = extensionCounter.Increment(extension);
        var resource = LoadResourcePage(extension, index, true);
        var resourceStream = CreateStream(pageNumber, resource);
        var resourcePath = CreateResourceUrl(pageNumber, resource);

        // The image bytes are written first, and then the stream is registered with this page's
        // resource holder.
        StreamHelpers2.WriteAll(resourceStream, data);
        resourceHolder.AddResource(pageNumber, resource, resourceStream);

        return resourcePath;
    }

    public void OnFontResourceReady(FontStoringArgs fontStoringArgs)
    {
        // When fonts are excluded, no resource stream is created and the extension counter is not
        // advanced.
        if (htmlOptions.ExcludeFonts)
        {
            fontStoringArgs.FontStoreType = FontStoreType.None;
            return;
        }

        string extension = Path.GetExtension(fontStoringArgs.SourceFontFileName);

        int index = extensionCounter.Increment(extension);
        var resource = LoadResourcePage(extension, index, true);
        var resourceStream = CreateStream(pageNumber, resource);
        var resourcePath = CreateResourceUrl(pageNumber, resource);

        resourceHolder.AddResource(pageNumber, resource, resourceStream);

        fontStoringArgs.FontStoreType = FontStoreType.Embedded;
        // The library writes the font into this stream but must not dispose it, since the stream
        // stays registered with the resource holder for this page.
        fontStoringArgs.DisposeStream = false;
        fontStoringArgs.DestFontStream = resourceStream;
        fontStoringArgs.FontFileUri = resourcePath;
    }

    public string OnSvgDocumentReady(byte[] data, string baseUrl)
    {
        // The finished SVG bytes are decoded as UTF-8 and returned as the document text.
        return System.Text.Encoding.UTF8.GetString(data);
    }

    #endregion
}
