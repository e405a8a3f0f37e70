/*
 * Converts one page of the active PDF document into HTML on a given stream, and routes every CSS
 * file, image and font the save produces into stored viewer resources. WritePageStream records the
 * page number and opens a fresh name counter and releaser, which the save callbacks read while the
 * save runs. These fields must be set before saving and are valid only during that call.
 * CreateHtmlSaveOptions maps the HTML and PDF options onto the save options and installs the three
 * callbacks.
 */
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;
using System;
using System.IO;

internal sealed class PdfPageRenderer : HtmlResourceViewBase
{
    /// <summary>
    /// Set by WritePageStream for one save and read by the callbacks; outside that call they are
    /// null or point at disposed objects.
    /// </summary>
    private NameCounter _nameCounter;
    private ResourceReleaser _releaser;
    private int _currentPageNumber;
    private readonly PdfViewHandler _handler;
    private readonly bool _skipProtection;

    private PdfViewHandler GetHandler()
    {
        return _handler;
    }

    private bool SkipProtection()
    {
        return _skipProtection;
    }

    protected internal override void WritePageStream(int pageNumber, Stream stream)
    {
        // Stored before saving because the resource callbacks receive only the save's info objects
        // and take the page from this field.
        _currentPageNumber = pageNumber;
        DraneZo.Document doc = GetHandler().GetActiveDocument();

        try
        {
            using (NameCounter nameCounter = _nameCounter = new NameCounter())
            using (ResourceReleaser releaser = _releaser = new ResourceReleaser(new ReleaseResourceStream(ReleaseResourceStream2)))
            {
                var saveOptions = CreateHtmlSaveOptions(pageNumber);

                // When protection is skipped at construction or disabled in the options, the
                // document is saved directly; otherwise PdfHtmlExtensions.SaveHtmlWithAttribute
                // performs the save.
                if (SkipProtection() || htmlOptions.PdfOptions.DisableCopyProtection)
                    doc.Save(stream, saveOptions);
                else
                    PdfHtmlExtensions.SaveHtmlWithAttribute(doc, stream, saveOptions);
            }
        }
        catch (Exception ex)
        {
            // Only a message containing both fragments is translated into
            // GalnoRasViewerException. Anything else is rethrown with its original stack.
            if (ex.Message.Contains(StringTable.Lookup(678683827)) && ex.Message.Contains(StringTable.Lookup(678683784)))
                throw new GalnoRasViewerException(StringTable.Lookup(678683793));

            throw;
        }
    }

    private DraneZo.HtmlSaveOptions CreateHtmlSaveOptions(int pageNumber)
    {
        var saveOptions = new DraneZo.HtmlSaveOptions();
        saveOptions.SplitIntoPages = false;
        saveOptions.FixedLayout = htmlOptions.PdfOptions.FixedLayout;
        saveOptions.CompressSvgGraphicsIfAny = false;
        saveOptions.SaveTransparentTexts = true;
        saveOptions.SaveShadowedTextsAsTransparentTexts = true;
        saveOptions.FontSavingMode = DraneZo.HtmlSaveOptions.FontSavingModes.AlwaysSaveAsWOFF;
        saveOptions.RasterImagesSavingMode = htmlOptions.PdfOptions.WrapImagesInSvg
            ? DraneZo.HtmlSaveOptions.RasterImagesSavingModes.AsExternalPngFilesReferencedViaSvg
            : DraneZo.HtmlSaveOptions.RasterImagesSavingModes.AsEmbeddedPartsOfPngPageBackground;
        saveOptions.ImageResolution = (int)htmlOptions.PdfOptions.ImageQuality;
        saveOptions.PartsEmbeddingMode = DraneZo.HtmlSaveOptions.PartsEmbeddingModes.NoEmbedding;
        saveOptions.RenderTextAsImage = htmlOptions.PdfOptions.RenderTextAsImage;
        saveOptions.CustomCssSavingStrategy = new DraneZo.HtmlSaveOptions.CssSavingStrategy(SaveFileDependencies);
        saveOptions.CustomStrategyOfCssUrlCreation = new DraneZo.HtmlSaveOptions.CssUrlMakingStrategy(GetCssUrl);
        saveOptions.CustomResourceSavingStrategy = new DraneZo.HtmlSaveOptions.ResourceSavingStrategy(SaveFileDependencies);
        saveOptions.PreventGlyphsGrouping = htmlOptions.PdfOptions.DisableCharsGrouping;
        saveOptions.UseZOrder = htmlOptions.PdfOptions.EnableLayeredRendering;
        // The default font is applied only when it is named and installed, so an unknown font name
        // is ignored rather than passed on.
        if (!string.IsNullOrEmpty(htmlOptions.DefaultFontName) && PdfViewHandler.IsFontInstalled(htmlOptions.DefaultFontName))
            saveOptions.DefaultFontName = htmlOptions.DefaultFontName;

        // Excluding fonts overrides the WOFF mode set above, so no font files are saved.
        if (htmlOptions.ExcludeFonts)
            saveOptions.FontSavingMode = DraneZo.HtmlSaveOptions.FontSavingModes.DontSave;

        saveOptions.ExcludeFontNameList = htmlOptions.FontsToExclude.ToArray();
        // In single-page mode no page list is given and a fixed title is used. Otherwise the list
        // holds just this page and the title is formatted with its number.
        saveOptions.ExplicitListOfSavedPages = htmlOptions.UseSinglePageHtmls() ? null : new[] { pageNumber };
        saveOptions.CssClassNamesPrefix = GetResourceName(pageNumber);
        saveOptions.Title = htmlOptions.UseSinglePageHtmls() ? StringTable.Lookup(678683754) : string.Format(StringTable.Lookup(678683673), pageNumber);
        // Only text below this tiny size is ignored, and font errors in resources do not stop the
        // save.
        saveOptions.IgnoredTextFontSize = 0.001F;
        saveOptions.IgnoreResourceFontErrors = true;

        return saveOptions;
    }

    /// <summary>
    /// Each CSS file the save emits is stored as a resource with variant 0 and no unique id for the
    /// current page. Its stream goes to the releaser and is not closed here.
    /// </summary>
    private void SaveFileDependencies(DraneZo.HtmlSaveOptions.CssSavingInfo info)
    {
        Resource resource = CreateResource(StringTable.Lookup(678503570), 0, false);
        Stream stream = OpenResourceStream(_currentPageNumber, resource);
        StreamExtensions.CopyTo(info.ContentStream, stream);
        _releaser.AddEntry(_currentPageNumber, resource, stream);
    }

    private string GetCssUrl(DraneZo.HtmlSaveOptions.CssUrlRequestInfo info)
    {
        // Leaves custom processing active so DraneZo uses the returned URL.
        info.CustomProcessingCancelled = false;
        // Builds the same resource description as the CSS saving callback, so the returned URL
        // names the file that callback writes.
        Resource resource = CreateResource(StringTable.Lookup(678503570), 0, false);
        return GetResourceUrl(_currentPageNumber, resource);
    }

    private string SaveFileDependencies(DraneZo.SaveOptions.ResourceSavingInfo info)
    {
        string extension = Path.GetExtension(info.SupposedFileName);
        // The variant comes from the counter created for this page's save.
        int variant = _nameCounter.Next(extension);

        // Fonts always get a unique id. Images get one too when they are wrapped in SVG and their
        // extension differs from one fixed extension. Every other resource gets none.
        bool needsUID = (
            htmlOptions.PdfOptions.WrapImagesInSvg && 
            info.ResourceType == DraneZo.SaveOptions.NodeLevelResourceType.Image && 
            extension != StringTable.Lookup(678664008)) 
                || info.ResourceType == DraneZo.SaveOptions.NodeLevelResourceType.Font;

        Resource resource = CreateResource(extension, variant, needsUID);
        Stream stream = OpenResourceStream(_currentPageNumber, resource);
        // The URL is taken before the content is copied, and it is returned to the save to be
        // referenced in the HTML.
        string url = GetResourceUrl(_currentPageNumber, resource);
        StreamExtensions.CopyTo(info.ContentStream, stream);
        _releaser.AddEntry(_currentPageNumber, resource, stream);
        // Renaming makes the HTML reference the stored resource name instead of the name
        // DraneZo suggested.
        info.SupposedFileName = resource.FileName;
        return url;
    }
}
