/*
 * Renders one page to HTML and splits its images, fonts and stylesheet into page resources, in a
 * fixed order. WritePage first sets up per-page state: the page number, an in-memory CSS buffer,
 * the CSS resource, the class-name prefix and an empty map from resource file names to URLs. It
 * then saves the document to HTML in memory. During that save the three callbacks create
 * resources, register their streams with the resource holder and fill the map. Afterwards the HTML
 * and then the buffered CSS are read back, rewritten with that map and written out. The counter
 * and holder exist only inside WritePage and are disposed at its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;
using ZenbeMex.Saving;

/// <summary>
/// Renders one page to HTML with ZenbeMex. Each image, font and the stylesheet are sent to
/// separate page resources, and their references in the HTML and CSS are rewritten to resource
/// URLs.
/// </summary>
internal sealed class HtmlExportCallback : HtmlPageRenderer2, IImageSavingCallback, ICssSavingCallback, IFontSavingCallback
{
    private readonly EmailDocumentConverter _converter;
    private int _pageNumber;
    private KeyOccurrenceCounter _extensionCounter;
    private ResourceHolder _resourceHolder;
    private Resource _cssResource;
    private Stream _cssStream;
    private string _classNamePrefix;
    private Dictionary<string, string> _resources;

    private EmailDocumentConverter GetConverter()
    {
        EmailDocumentConverter converter = this._converter;
        return converter;
    }

    protected internal override void WritePage(int pageNumber, Stream outputStream)
    {
        _pageNumber = pageNumber;
        _cssStream = new MemoryStream();
        _cssResource = LoadResource(".css", false);
        _classNamePrefix = ResolveResourceName(pageNumber);
        _resources = new Dictionary<string, string>();

        // Both Parse calls run inside these using blocks, so the counter and holder filled by the
        // callbacks are still alive; all three are disposed once the page is done.
        using (_extensionCounter = new KeyOccurrenceCounter())
        using (_resourceHolder = new ResourceHolder(new ReleaseResourceStream(ReleaseResource)))
        using (var memoryStream = new MemoryStream())
        {
            HtmlSaveOptions htmlSaveOptions = GetHtmlSaveOptions(pageNumber);
            // The save fills _resources through the callbacks below, so the two Parse calls that
            // use the map must come after it.
            this.GetConverter().GetDocument().Save(memoryStream, htmlSaveOptions);
            Parse(memoryStream, outputStream, _resources);
            Parse(_resources);
        }
    }

    private void Parse(MemoryStream memoryStream, Stream outputStream, Dictionary<string, string> resourceUidMap)
    {
        var htmlString = StreamHelpers2.ReadAllText(memoryStream, null);
        htmlString = SanitizeCssReferences(htmlString, resourceUidMap);

        Utf8Writer.WriteUtf8(htmlString, outputStream);
    }

    private HtmlSaveOptions GetHtmlSaveOptions(int pageNumber)
    {
        // The stylesheet file name is the CSS resource's URL, so the link in the saved HTML
        // already points at that resource.
        string name = CreateResourceUrl(pageNumber, _cssResource);

        return new HtmlSaveOptions
        {
            CssClassNamePrefix = _classNamePrefix,
            ExportFontResources = !htmlOptions.ExcludeFonts,
            ImageSavingCallback = this,
            FontSavingCallback = this,
            CssSavingCallback = this,
            CssStyleSheetType = CssStyleSheetType.External,
            CssStyleSheetFileName = name
        };
    }

    #region Image/Style/Font Saving Callbacks

    public void ImageSaving(ImageSavingArgs args)
    {
        // Only the extension is kept, such as ".png", and the counter numbers resources per
        // extension, so two images of the same type get different indexes and therefore separate
        // resources.
        var fileName = Path.GetExtension(args.ImageFileName);
        int index = _extensionCounter.Increment(fileName);

        var resource = LoadResourcePage(fileName, index, false);
        var resourceStream = CreateStream(_pageNumber, resource);
        string resourceName = CreateResourceUrl(_pageNumber, resource);

        _resourceHolder.AddResource(_pageNumber, resource, resourceStream);
        // Dictionary.Add throws if the same resource file name is recorded twice on one page.
        _resources.Add(resource.FileName, resourceName);

        // The saver writes the image straight into the resource stream under the new name, and
        // keeping the stream open leaves closing it to the holder.
        args.ImageStream = resourceStream;
        args.ImageFileName = resource.FileName;
        args.KeepImageStreamOpen = true;
    }

    public void CssSaving(CssSavingArgs args)
    {
        // The CSS goes into the in-memory buffer rather than its resource stream, because it must
        // be rewritten after the save before it is stored.
        _resourceHolder.AddResource(_pageNumber, _cssResource, _cssStream);

        args.CssStream = _cssStream;
        // The buffer stays open so Parse can read it back once the save has finished.
        args.KeepCssStreamOpen = true;
    }

    public void FontSaving(FontSavingArgs args)
    {
        var fileName = Path.GetExtension(args.FontFileName);
        int index = _extensionCounter.Increment(fileName);

        var resource = LoadResourcePage(fileName, index, true);
        var resourceStream = CreateStream(_pageNumber, resource);
        string resourceName = CreateResourceUrl(_pageNumber, resource);

        _resourceHolder.AddResource(_pageNumber, resource, resourceStream);

        _resources.Add(resource.FileName, resourceName);

        // Same as for images: the font bytes go directly into the registered resource stream,
        // which the holder closes later.
        args.FontStream = resourceStream;
        args.FontFileName = resource.FileName;
        args.KeepFontStreamOpen = true;
    }

    #endregion

    /// <summary>
    /// Rewrites the buffered CSS. Font names are first changed using the page's class prefix, then
    /// resource file names are swapped for URLs, and the result goes into a fresh stream for the
    /// CSS resource.
    /// </summary>
    private void Parse(Dictionary<string, string> resourceFileNames)
    {
        var cssString = StreamHelpers2.ReadAllText(_cssStream, null);
        var namePrefix = _classNamePrefix;
        cssString = new FontNameRewriter().ReplaceFontNames(cssString, namePrefix);
        cssString = SanitizeCssReferences(cssString, resourceFileNames);
        WriteTextTo(cssString);
    }

    private void WriteTextTo(string text)
    {
        // A new stream is created here for the final CSS, and the CSS resource is registered
        // again, now with that stream.
        var cssResourceStream = CreateStream(_pageNumber, _cssResource);
        Utf8Writer.WriteUtf8(text, cssResourceStream);
        _resourceHolder.AddResource(_pageNumber, _cssResource, cssResourceStream);
    }

    /// <summary>
    /// Plain substring replacement applied in the map's enumeration order: every occurrence of each
    /// recorded resource file name becomes its URL, and any text not in the map stays as it is.
    /// </summary>
    private string SanitizeCssReferences(string text, Dictionary<string, string> replacements)
    {
        StringBuilder builder = new StringBuilder(text);
        foreach (KeyValuePair<string, string> replacement in replacements)
        {
            builder.Replace(replacement.Key, replacement.Value);
        }
        return builder.ToString();
    }
}
