/*
 * Serves a slide presentation to the parser framework: page counts, page images, plain and
 * formatted text, text, image and hyperlink areas, embedded items, metadata and template data.
 * Most members go through PresentationObj, which loads the presentation from the document stream
 * on first use and then reuses it. Raw-mode text instead uses a separately cached reader built
 * straight from the document stream. Embedded items come from a reader built lazily over the
 * loaded presentation. The cached fields are only assigned while null, so one handler keeps
 * working from the first loaded state.
 */
using Aspose.Slides;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;

internal sealed class PresentationDocumentHandler : DocumentParserBase
{
    /// <summary>
    /// Loaded on first use of PresentationObj and kept for the handler's life; CreatePagePreview
    /// reads this field directly, after its GetPageCount call has forced the load.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Presentation presentation;
    /// <summary>
    /// Raw-mode text source, built from the document stream rather than from the loaded
    /// presentation.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PageSequence slideSequence;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int? pageCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ContainerReader containerReader;
    
    /// <inheritdoc />
    public override int GetPageCount()
    {
        // The first call loads the presentation as a side effect of reading its slide count.
        if (!pageCount.HasValue)
        {
            pageCount = PresentationObj.Slides.Count;
        }

        return pageCount.Value;
    }

    /// <inheritdoc />
    public override int CountPages()
    {
        // Counts through the raw-mode slide sequence instead of the cached count from the loaded
        // presentation.
        return SlideSequence.Count();
    }

    /// <inheritdoc />
    public override Stream CreatePagePreview(int pageIndex, PagePreviewOptions options)
    {
        // GetPageCount also loads the presentation, which the direct field access below relies on;
        // with 10 slides the valid indexes are 0 to 9.
        if (pageIndex < 0 || pageIndex >= GetPageCount())
        {
            throw new ArgumentOutOfRangeException("pageIndex");
        }

        float dpi = options == null ? 72F : options.Dpi;
        // Scale is relative to 72 dpi: no options gives 1, and Dpi 144 gives 2, so the thumbnail
        // is twice the slide size in both directions.
        float k = dpi / 72F;
        System.Drawing.Bitmap image = presentation.Slides[pageIndex].
            GetThumbnail(k, k);
        try
        {
            // The caller owns the returned stream; only the bitmap is disposed, in the finally
            // block, whether saving succeeded or threw.
            MemoryStream stream = new MemoryStream();
            image.Save(stream, GetImageFormat(options));
            // Rewound so the caller reads the image from its first byte.
            stream.Position = 0;
            return stream;
        }
        finally
        {
            image.Dispose();
        }
    }

    /// <summary>
    /// Null options mean PNG; a format other than PNG, JPEG or BMP throws NotSupportedException
    /// naming that format.
    /// </summary>
    private ImageFormat GetImageFormat(PagePreviewOptions options)
    {
        if (options == null)
        {
            return ImageFormat.Png;
        }

        ImageFormat format = null;
        switch (options.Format)
        {
            case PagePreviewFormat.Png:
                format = ImageFormat.Png;
                break;
            case PagePreviewFormat.Jpeg:
                format = ImageFormat.Jpeg;
                break;
            case PagePreviewFormat.Bmp:
                format = ImageFormat.Bmp;
                break;
            default:
                throw new NotSupportedException(
                    "Export format isn't supported: " + options.Format.ToString());
        }

        return format;
    }

    public override IList<PageInfo> GetPages()
    {
        if (!SupportsFeature("FormattedTextPage"))
        {
            return base.GetPages();
        }

        // Every entry uses the presentation's single slide size, and the float size is truncated,
        // so a width of 720.6 becomes 720.
        List<PageInfo> result = new List<PageInfo>();
        for (int i = 0; i < PresentationObj.Slides.Count; i++)
        {
            var size = PresentationObj.SlideSize;
            result.Add(new PageInfo(i, (int)size.Size.Width, (int)size.Size.Height));
        }

        return result;
    }

    public override bool SupportsFeature(string enumItemName)
    {
        // Names match exactly and case-sensitively; anything not listed, including null, falls to
        // the default and reports false.
        switch (enumItemName)
        {
            case "Text":
            case "TextPage":
            case "FormattedText":
            case "FormattedTextPage":
            case "Search":
            case "Highlight":
            case "Structure":
            case "TextAreas":
            case "Images":
            case "Hyperlinks":
            case "Tables":
            case "ParseByTemplate":
            case "Metadata":
            case "Barcodes":
            case "Container":
            case "Preview":
            case "PagePreview":
                return true;
            default:
                return false;
        }
    }

    /// <inheritdoc />
    public override PagePreviewer CreatePreview(PreviewOptions options)
    {
        return new PresentationPreviewGenerator(options, PresentationObj);
    }

    /// <inheritdoc />
    public override TextReader GetText(int? pageIndex, TextOptions options)
    {
        TextReader result = null;
        bool isRawMode = options != null && options.UseRawModeIfPossible;
        bool encrypted = GetLoadOptions() != null && !string.IsNullOrEmpty(GetLoadOptions().Password);
        // Raw mode is tried only when requested and the load options carry no password.
        if (isRawMode && !encrypted)
        {
            try
            {
                result = SlideSequence.CreateReader(pageIndex);
            }
            catch (UnsupportedDocumentFormatException)
            {
                // For an unsupported format the stream is checked again: if it is
                // password-protected the error becomes InvalidPasswordException, otherwise the
                // original exception is rethrown unchanged.
                if (PresentationFactory2.IsPasswordProtected(GetDocument().GetStream()))
                {
                    throw new InvalidPasswordException();
                }

                throw;
            }
        }

        // Falls back to the loaded presentation when raw mode was off, a password was set, or the
        // raw reader returned null.
        if (result == null)
        {
            result = new PlainTextReader(PresentationObj, pageIndex);
        }

        return result;
    }

    /// <inheritdoc />
    public override TextReader GetFormattedText(int? pageIndex, FormattedTextOptions options)
    {
        // The formatted text is built in full as one string, with a formatter chosen from
        // options.Mode, before being wrapped in a StringReader.
        return new StringReader(FormattedTextWriter.
            Format(PresentationObj, pageIndex, CreateFormatter(options.Mode)));
    }

    /// <inheritdoc />
    public override IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, PageTextAreaOptions options)
    {
        // Each area method builds a fresh extractor over the cached presentation; nothing is kept
        // between calls.
        return new PresentationAreaExtractor(PresentationObj).GetTextAreas(pageIndex, options);
    }

    /// <inheritdoc />
    public override IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PageAreaOptions options)
    {
        return new PresentationAreaExtractor(PresentationObj).GetImageAreas(pageIndex, options);
    }

    /// <inheritdoc />
    public override IEnumerable<PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PageAreaOptions options)
    {
        return new PresentationAreaExtractor(PresentationObj).GetHyperlinkAreas(pageIndex, options);
    }

    /// <inheritdoc />
    public override IEnumerable<ContainerItem> GetContainers()
    {
        return GetContainerReader().GetItems();
    }

    /// <inheritdoc />
    public override IEnumerable<MetadataItem> GetMetadata()
    {
        IDocumentProperties metadata = null;
        try
        {
            // Properties are read first from the document stream; a parser exception is swallowed,
            // leaving metadata null so the loaded presentation's properties are used instead.
            metadata = PresentationFactory2.
                ReadDocumentProperties(GetDocument().GetStream(), GetLoadOptions());
        }
        catch (GalnoRasParserException)
        {
            // ignore
        }

        if (metadata == null)
        {
            metadata = PresentationObj.DocumentProperties;
        }

        List<MetadataItem> result = new List<MetadataItem>
        {
            new MetadataItem("title", metadata.Title),
            new MetadataItem("subject", metadata.Subject),
            new MetadataItem("keywords", metadata.Keywords),
            new MetadataItem("comments", metadata.Comments),
            new MetadataItem("content-status", metadata.ContentStatus),
            new MetadataItem("category", metadata.Category),
            new MetadataItem("company", metadata.Company),
            new MetadataItem("manager", metadata.Manager),
            new MetadataItem("author", metadata.Author),
            new MetadataItem("last-author", metadata.LastSavedBy),
            new MetadataItem("hyperlink-base", metadata.HyperlinkBase),
            new MetadataItem("application", metadata.NameOfApplication),
            new MetadataItem("application-version", metadata.AppVersion.ToString()),
            new MetadataItem("created-time", AreaFilter.Format(metadata.CreatedTime)),
            new MetadataItem("last-saved-time", AreaFilter.Format(metadata.LastSavedTime)),
            new MetadataItem("last-printed-time", AreaFilter.Format(metadata.LastPrinted)),
            new MetadataItem("revision-number", AreaFilter.Format(metadata.RevisionNumber))
        };
        
        TimeSpan value = metadata.TotalEditingTime;
        // Editing time is rounded up to whole minutes: 90 seconds is 1.5 minutes and reports 2,
        // while zero stays 0.
        int totalEditingTime = (int)Math.Ceiling(value.TotalMinutes);
        result.Add(new MetadataItem("total-editing-time", AreaFilter.Format(totalEditingTime)));

        return result;
    }

    /// <inheritdoc />
    public override DocumentData GetTemplateData(Template template)
    {
        return TemplateExtractor.Extract(this, template);
    }

    /// <inheritdoc />
    public override IEnumerable<DocumentPageData> GetPageTemplateData(Template template)
    {
        return TemplateExtractor.CreatePageEnumerable(this, template);
    }

    protected override IChangeSession CreateChangeSession()
    {
        // The change session wraps the same cached presentation the readers use.
        return new PresentationMetadataEnumerator(PresentationObj);
    }

    private Presentation PresentationObj
    {
        get
        {
            // Only the first access reads the document stream and load options; later calls return
            // the same object.
            if (presentation == null)
            {
                presentation = PresentationFactory2.LoadPresentation(GetDocument().GetStream(), GetLoadOptions());
            }

            return presentation;
        }
    }

    private PageSequence SlideSequence
    {
        get
        {
            // Built once from the document stream and load options, then reused for counting and
            // text readers.
            if (slideSequence == null)
            {
                slideSequence = new PresentationTextReader(GetDocument().GetStream(), GetLoadOptions());
            }

            return slideSequence;
        }
    }

    private ContainerReader GetContainerReader()
    {
        // Built on the first call from the loaded presentation and the owned package part, then
        // reused.
        if (containerReader == null)
        {
            containerReader = new ContainerReader(PresentationObj, GetOwnedPackagePart());
        }

        return containerReader;
    }
}
