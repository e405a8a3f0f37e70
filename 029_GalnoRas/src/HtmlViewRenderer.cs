/*
 * Turns one page into an HTML stream plus separate resource files. WritePageStream first sets
 * per-page state: the page number, the CSS resource and its in-memory buffer, the class prefix and
 * a map from file names to URLs. It then saves the loaded document into a temporary buffer with
 * options that name this object as the image, font and CSS saving callback. Each image or font
 * callback opens a numbered resource stream, registers it with the releaser and records the file
 * name with its URL in the map. After Save, every recorded name is replaced by its URL in the HTML
 * text and in the CSS text. The CSS also goes through TextReplacer with the page prefix before it
 * is written out. The callbacks read fields set at the start of WritePageStream, so they only work
 * within that call.
 */
using ZenbeMex.Saving;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Renders one page of the e-mail document to HTML through ZenbeMex. The save callbacks below
/// route images, fonts and the stylesheet into separate per-page resources instead of embedding
/// them.
/// </summary>
internal sealed class HtmlViewRenderer : HtmlResourceViewBase, IImageSavingCallback, ICssSavingCallback, IFontSavingCallback
{
    /// <summary>
    /// Per-page state, set at the start of WritePageStream and read by the save callbacks; each
    /// call replaces it.
    /// </summary>
    private int pageNumber;
    private NameCounter nameCounter;
    private ResourceReleaser resourceReleaser;
    private Resource cssResource;
    private MemoryStream cssResourceStream;
    private string cssPrefix;
    private Dictionary<string, string> map;
    private readonly EmailDocumentLoader documentLoader;

    private EmailDocumentLoader GetDocumentLoader() { return documentLoader; }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        this.pageNumber = pageNumber;
        // A fresh CSS buffer for each page. CssSaving hands this stream to ZenbeMex, and
        // MakeReplacementInCssFile reads it back after Save.
        this.cssResourceStream = new MemoryStream();

        // The stylesheet resource must exist before CreateSaveOptions runs, because its URL
        // becomes the external stylesheet file name.
        this.cssResource = this.CreateResource(StringTable.Lookup(678503570), false);
        // The same prefix serves as the CSS class name prefix in the save options and as the text
        // that TextReplacer works on in the CSS afterwards.
        this.cssPrefix = this.GetResourceName(pageNumber);

        // Each page gets a new map, so entries from an earlier page are never applied here and
        // cannot trip the duplicate-key exception of Add.
        this.map = new Dictionary<string, string>();

        // The counter and releaser are disposed when the page is finished; the callbacks that run
        // during Save inside this block rely on both.
        using (this.nameCounter = new NameCounter())
        using (this.resourceReleaser = new ResourceReleaser(new ReleaseResourceStream(this.ReleaseResourceStream2)))
        {
            using (MemoryStream tempStream = new MemoryStream())
            {
                HtmlSaveOptions options = this.CreateSaveOptions(pageNumber);

                // Because the options register this object as callback, this Save is where map and
                // cssResourceStream get filled.
                this.GetDocumentLoader().Payload().Save(tempStream, options);

                // The HTML and then the CSS are rewritten only after Save, when the map holds
                // every image and font name for the page.
                PrepareAndCopyHtml(tempStream, stream, this.map);
                MakeReplacementInCssFile(this.map);
            }
        }
    }

    // Converts raw HTML into web format, copies the result to the destination stream
    private void PrepareAndCopyHtml(MemoryStream tempStream, Stream outStream, Dictionary<string, string> map)
    {
        string htmlContent = StreamExtensions.ReadAllText(tempStream, null);
        // If the map holds an image file name and its resource URL, every occurrence of that name
        // in the HTML becomes the URL.
        htmlContent = this.ReplaceInText(htmlContent, map);
        StreamTextWriter.WriteUtf8(htmlContent, outStream);
    }

    private HtmlSaveOptions CreateSaveOptions(int pageNumber)
    {
        string cssFileName = this.GetResourceUrl(pageNumber, this.cssResource);
        return new HtmlSaveOptions
        {
            CssClassNamePrefix = this.cssPrefix,
            ExportFontResources = !this.htmlOptions.ExcludeFonts,
            ImageSavingCallback = this,
            FontSavingCallback = this,
            CssSavingCallback = this,
            CssStyleSheetType = CssStyleSheetType.External,
            CssStyleSheetFileName = cssFileName,
            RemoveJavaScriptFromLinks = this.htmlOptions.RemoveJavaScript
        };
    }

    public void ImageSaving(ImageSavingArgs args)
    {
        string ext = Path.GetExtension(args.ImageFileName);
        // The counter is kept per extension, so the second ".png" on a page gets a different index
        // from the first, and the resource names stay distinct.
        int index = this.nameCounter.Next(ext);
        Resource resource = this.CreateResource(ext, index, false);

        Stream resourceStream = this.OpenResourceStream(this.pageNumber, resource);
        string innerUrl = this.GetResourceUrl(this.pageNumber, resource);

        this.resourceReleaser.AddEntry(this.pageNumber, resource, resourceStream);
        // Add throws if the same resource file name comes up twice on one page.
        this.map.Add(resource.FileName, innerUrl);

        args.ImageStream = resourceStream;
        args.ImageFileName = resource.FileName;
        // The stream stays open after the image is written; closing it is left to the releaser
        // that registered it.
        args.KeepImageStreamOpen = true;
    }

    // Registers and stores the stream for the CSS file being saved.
    // Actual CSS content is written at the end.
    public void CssSaving(CssSavingArgs args)
    {
        // The in-memory buffer is what the library writes into. The finished CSS goes later to a
        // separately opened resource stream in WriteCssContent, which is registered under the same
        // resource.
        this.resourceReleaser.AddEntry(this.pageNumber, this.cssResource, this.cssResourceStream);
        args.CssStream = this.cssResourceStream;
        args.KeepCssStreamOpen = true;
    }

    public void FontSaving(FontSavingArgs args)
    {
        string ext = Path.GetExtension(args.FontFileName);
        int index = this.nameCounter.Next(ext);
        Resource resource = this.CreateResource(ext, index, true);
        Stream resourceStream = this.OpenResourceStream(this.pageNumber, resource);

        string innerUrl = this.GetResourceUrl(this.pageNumber, resource);

        this.resourceReleaser.AddEntry(this.pageNumber, resource, resourceStream);
        this.map.Add(resource.FileName, innerUrl);

        args.FontStream = resourceStream;
        args.FontFileName = resource.FileName;
        args.KeepFontStreamOpen = true;
    }

    private void WriteCssContent(string cssContent)
    {
        // This runs after all replacements, so the resource receives only the final CSS text,
        // written as UTF-8.
        Stream stream = this.OpenResourceStream(this.pageNumber, this.cssResource);
        StreamTextWriter.WriteUtf8(cssContent, stream);
        this.resourceReleaser.AddEntry(this.pageNumber, this.cssResource, stream);
    }

    private string ReplaceInText(string text, Dictionary<string, string> patterns)
    {
        StringBuilder cssContentBuilder = new StringBuilder(text);
        foreach (var pattern in patterns)
        {
            // The pairs are applied in the dictionary's enumeration order with ordinal
            // replacement, so a URL that contains another key would itself be rewritten.
            cssContentBuilder.Replace(pattern.Key, pattern.Value);
        }
        return cssContentBuilder.ToString();
    }

    private void MakeReplacementInCssFile(Dictionary<string, string> patterns)
    {
        string textCss = StreamExtensions.ReadAllText(this.cssResourceStream, null);
        string from = this.cssPrefix;

        // The prefix replacement comes first, and file names are then turned into URLs with the
        // same map used for the HTML.
        var content = new TextReplacer().ApplyReplacements(textCss, from);
        content = ReplaceInText(content, patterns);

        this.WriteCssContent(content);
    }
}
