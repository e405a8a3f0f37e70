/*
 * Loads word-processing files (DOC, DOCX, RTF, ODT, HTML, Markdown, e-books and similar) into a
 * ZenbeMex Document and reshapes it according to the viewer's options before pages are counted or
 * described. ViewDocument runs the steps in a fixed order: it cleans the document, applies
 * comment, revision, margin, page-size and table-of-contents options, wires up barcode rendering,
 * sets font substitution, and then records flag four from HTML or view-info options.
 * CalculatePageCount and GetPages both read that flag, so when a loaded document has it set the
 * viewer reports a single page. ConvertLoadOptions turns the viewer's load options into ZenbeMex
 * load options through a static file-type table, and the static helpers open a Document from a
 * stream directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Loading;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Loads word-processing formats through ZenbeMex and applies the viewing options to the loaded
/// document before pages are rendered or counted.
/// </summary>
internal sealed class WordDocumentLoader : DocumentLoader7<Document>
{
    /// <summary>
    /// Token returned by GetCancellationToken and handed to every saving callback this loader
    /// creates; it is the default token until SetCancellationToken assigns one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CancellationToken cancellationToken;
    /// <summary>
    /// When true and the document is loaded, page counting and page listing report one page;
    /// ViewDocument sets it from HTML or view-info options.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool customFlagFour;
    /// <summary>
    /// Maps each supported viewer file type to the ZenbeMex load format; a type missing here makes
    /// ConvertLoadOptions throw. Several viewer types share a format: TXT and XML both load as
    /// Text, HTM and HTML as Html, MHT and MHTML as Mhtml.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<FileType, LoadFormat> LoadFormatMapping =
        new Dictionary<FileType, LoadFormat>
        {
            {GalnoRas.Viewer.FileType.DOC, LoadFormat.Doc},
            {GalnoRas.Viewer.FileType.CHM, LoadFormat.Chm},
            {GalnoRas.Viewer.FileType.DOCX, LoadFormat.Docx},
            {GalnoRas.Viewer.FileType.DOCM, LoadFormat.Docm},
            {GalnoRas.Viewer.FileType.DOT, LoadFormat.Dot},
            {GalnoRas.Viewer.FileType.DOTM, LoadFormat.Dotm},
            {GalnoRas.Viewer.FileType.DOTX, LoadFormat.Dotx},
            {GalnoRas.Viewer.FileType.RTF, LoadFormat.Rtf},
            {GalnoRas.Viewer.FileType.MOBI, LoadFormat.Mobi},
            {GalnoRas.Viewer.FileType.AZW3, LoadFormat.Azw3},
            {GalnoRas.Viewer.FileType.TXT, LoadFormat.Text},
            {GalnoRas.Viewer.FileType.XML, LoadFormat.Text},
            {GalnoRas.Viewer.FileType.ODT, LoadFormat.Odt},
            {GalnoRas.Viewer.FileType.OTT, LoadFormat.Ott},
            {GalnoRas.Viewer.FileType.HTML, LoadFormat.Html},
            {GalnoRas.Viewer.FileType.HTM, LoadFormat.Html},
            {GalnoRas.Viewer.FileType.MHT, LoadFormat.Mhtml},
            {GalnoRas.Viewer.FileType.MHTML, LoadFormat.Mhtml},
            {GalnoRas.Viewer.FileType.MD, LoadFormat.Markdown},
        };

    private CancellationToken GetCancellationToken()
    {
        return this.cancellationToken;
    }

    private void SetCancellationToken(CancellationToken value)
    {
        this.cancellationToken = value;
    }

    private bool GetCustomFlagFour()
    {
        return this.customFlagFour;
    }

    private void SetCustomFlagFour(bool value)
    {
        this.customFlagFour = value;
    }

    /// <summary>
    /// Each call builds a new callback bound to the token held at that moment, so it must be
    /// created after the token is set if saving is to observe cancellation.
    /// </summary>
    public IDocumentSavingCallback CreateSavingCallback()
    {
        return new CancellableSavingCallback(this.GetCancellationToken(), this.GetLogger());
    }

    protected override int CalculatePageCount()
    {
        // The flag only takes effect once the document is loaded; otherwise the real page count
        // from the document is returned.
        if (this.IsLoaded() && this.GetCustomFlagFour())
        {
            return 1;
        }

        return this.GetDocument().PageCount;
    }

    protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken token)
    {
        // Packs this loader, both option objects and the token into one argument array, which the
        // invoker receives together with a resource stream and a fixed string argument; loading
        // itself happens inside that invoked call.
        object[] array = new object[]
        {
            this,
            loadOptions,
            viewOptions,
            token
        };
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream stream = ResourceLoader5.GetStream();
        invoker.Invoke(stream, "m\0[\0W\0<R\0@'\0I\0t", array);
    }

    public override void ViewDocument(BaseViewOptions options)
    {
        // Order matters: cleanup and option changes alter the document before barcode fields are
        // updated and fonts are configured, and the flag is recorded last. Option types other than
        // the two checked below leave the flag at whatever value it held before.
        this.PrepareDocument();
        this.ApplyWordProcessingOptions(options);
        this.InsertBarCodeGenerator();
        this.ApplyDefaultFontName(options);
        if (options is GalnoRas.Viewer.Options.HtmlViewOptions)
        {
            this.SetCustomFlagFour((options as GalnoRas.Viewer.Options.HtmlViewOptions).GetCustomFlagFour());
            return;
        }

        if (options is GalnoRas.Viewer.Options.ViewInfoOptions)
        {
            this.SetCustomFlagFour((options as GalnoRas.Viewer.Options.ViewInfoOptions).GetCustomFlagFour());
        }
    }

    private void PrepareDocument()
    {
        // Custom XML parts are dropped and hidden runs removed so hidden text does not appear in
        // the rendered pages.
        this.GetDocument().CustomXmlParts.Clear();
        // ToArray takes a snapshot of the runs, so removing a run does not disturb the collection
        // being iterated.
        foreach (Run run in this.GetDocument().GetChildNodes(NodeType.Run, true).ToArray())
        {
            if (run.Font.Hidden)
            {
                run.Remove();
            }
        }

        // FILENAME fields in the document will resolve to this name, taken from an existing field
        // result or the file name.
        this.GetDocument().FieldOptions.FileName = this.GetDocumentName();
        // Only HTM and HTML documents go on to get narrow 5-point side margins on every section;
        // every other type returns here.
        if (this.FileType() != GalnoRas.Viewer.FileType.HTM && this.FileType() != GalnoRas.Viewer.FileType.HTML)
        {
            return;
        }

        foreach (Section section in this.GetDocument().Sections.ToArray())
        {
            section.PageSetup.LeftMargin = 5;
            section.PageSetup.RightMargin = 5;
        }
    }

    private void ApplyDefaultFontName(BaseViewOptions options)
    {
        // A null or empty name leaves the document's existing font settings untouched.
        if (string.IsNullOrEmpty(options.DefaultFontName))
        {
            return;
        }

        // Only the default-font rule stays enabled, so any font that cannot be found is replaced
        // by the requested default name instead of by config, font-info or table lookups.
        FontSettings fontSettings = new FontSettings();
        ((FontSubstitutionRule)fontSettings.SubstitutionSettings.DefaultFontSubstitution).Enabled = true;
        fontSettings.SubstitutionSettings.DefaultFontSubstitution.DefaultFontName = options.DefaultFontName;
        ((FontSubstitutionRule)fontSettings.SubstitutionSettings.FontConfigSubstitution).Enabled = false;
        ((FontSubstitutionRule)fontSettings.SubstitutionSettings.FontInfoSubstitution).Enabled = false;
        ((FontSubstitutionRule)fontSettings.SubstitutionSettings.TableSubstitution).Enabled = false;
        this.GetDocument().FontSettings = fontSettings;
    }

    private void ApplyWordProcessingOptions(BaseViewOptions options)
    {
        // All comment nodes in the document are removed when comments are not to be rendered.
        if (!options.RenderComments)
        {
            this.GetDocument().GetChildNodes(NodeType.Comment, true).Clear();
        }

        WordProcessingOptions wordProcessingOptions = options.WordProcessingOptions;
        this.HandleTrackedChangesRendering(wordProcessingOptions);
        // True only when none of the four margins is given; if even one is set, only the supplied
        // margins are changed and the others keep their document values.
        bool setDefaultPageMargins = !wordProcessingOptions.LeftMargin.HasValue && !wordProcessingOptions.TopMargin.HasValue && !wordProcessingOptions.RightMargin.HasValue && !wordProcessingOptions.BottomMargin.HasValue;

        // HTML with no margins supplied gets the fixed HTML margins; a non-HTML document with no
        // margins supplied is left as loaded.
        if ((this.FileType() == GalnoRas.Viewer.FileType.HTM || this.FileType() == GalnoRas.Viewer.FileType.HTML) && setDefaultPageMargins)
        {
            this.HandleHtmlPageMargin();
        }
        else if (!setDefaultPageMargins)
        {
            this.HandlePageMarginsConfig(wordProcessingOptions);
        }

        // For HTML, an Unknown page size means the width is derived from the shapes; this runs
        // after the margins above because ResolveHtmlPageWidth adds the left and right margins
        // into the new width. Non-HTML documents keep their page size unless a known size is
        // given.
        if (this.FileType() == GalnoRas.Viewer.FileType.HTM || this.FileType() == GalnoRas.Viewer.FileType.HTML)
        {
            if (wordProcessingOptions.PageSize == GalnoRas.Viewer.Options.PageSize.Unknown)
            {
                this.ResolveHtmlPageWidth();
            }
            else
            {
                this.SetPageSize(wordProcessingOptions);
            }
        }
        else if (wordProcessingOptions.PageSize != GalnoRas.Viewer.Options.PageSize.Unknown)
        {
            this.SetPageSize(wordProcessingOptions);
        }

        if (wordProcessingOptions.UnlinkTableOfContents)
        {
            this.UnlinkTableOfContents(this.GetDocument());
        }
    }

    private void UnlinkTableOfContents(Document doc)
    {
        // Only hyperlink fields without an Address, i.e. links that point inside the document, are
        // changed; links with an Address keep working.
        foreach (Field field in doc.Range.Fields)
        {
            FieldHyperlink tocFieldHyperlink = field as FieldHyperlink;
            if (tocFieldHyperlink != null)
            {
                if (tocFieldHyperlink.Address == null)
                {
                    // Clearing the sub-address and updating the field before unlinking leaves
                    // plain text where the table-of-contents link used to be.
                    tocFieldHyperlink.SubAddress = null;
                    tocFieldHyperlink.Update();
                    tocFieldHyperlink.Unlink();
                }
            }
        }
    }

    private void HandleTrackedChangesRendering(WordProcessingOptions options)
    {
        // When tracked changes are not to be shown, every revision is accepted so the pages
        // display the document as it would read with all changes applied; documents without
        // revisions are skipped.
        if (this.GetDocument().HasRevisions && !options.RenderTrackedChanges)
        {
            this.GetDocument().AcceptAllRevisions();
        }
    }

    private void HandleHtmlPageMargin()
    {
        // Replaces all four margins in every section: 5 on the left and right, 72 on top and
        // bottom.
        foreach (Section section in this.GetDocument().Sections.ToArray())
        {
            section.PageSetup.LeftMargin = 5;
            section.PageSetup.TopMargin = 72;
            section.PageSetup.RightMargin = 5;
            section.PageSetup.BottomMargin = 72;
        }
    }

    private void HandlePageMarginsConfig(WordProcessingOptions options)
    {
        // Each supplied margin is applied to every section alike; a null value leaves that side as
        // the section had it.
        foreach (Section section in this.GetDocument().Sections.ToArray())
        {
            if (options.LeftMargin.HasValue)
            {
                section.PageSetup.LeftMargin = options.LeftMargin.Value;
            }

            if (options.TopMargin.HasValue)
            {
                section.PageSetup.TopMargin = options.TopMargin.Value;
            }

            if (options.RightMargin.HasValue)
            {
                section.PageSetup.RightMargin = options.RightMargin.Value;
            }

            if (options.BottomMargin.HasValue)
            {
                section.PageSetup.BottomMargin = options.BottomMargin.Value;
            }
        }
    }

    private string GetDocumentName()
    {
        // The first FILENAME field with a non-empty result wins; fields with empty results are
        // skipped.
        foreach (Field field in this.GetDocument().Range.Fields)
        {
            if (field.Type != FieldType.FieldFileName)
            {
                continue;
            }

            if (!string.IsNullOrEmpty(field.Result))
            {
                return field.Result;
            }
        }

        // With no usable field the loaded file's name is used without its extension, e.g.
        // "report.docx" gives "report".
        return Path.GetFileNameWithoutExtension(this.GetFileName());
    }

    private ZenbeMex.Loading.LoadOptions ConvertLoadOptions(GalnoRas.Viewer.Options.LoadOptions loadOptions)
    {
        // Unsupported types fail here before any load options are built.
        if (!LoadFormatMapping.ContainsKey(this.FileType()))
        {
            throw new GalnoRasViewerException(ErrorMessages.FileTypeUnsupported());
        }

        // CHM files need ChmLoadOptions, which also receives the original file name further down;
        // every other type uses the plain options class.
        ZenbeMex.Loading.LoadOptions options = this.FileType().Equals(GalnoRas.Viewer.FileType.CHM) ? new ChmLoadOptions() : new ZenbeMex.Loading.LoadOptions();
        // External resources referenced by the document are loaded through a callback built from
        // the viewer's load options and logger.
        IResourceLoadingCallback resourceLoadingCallback = ResourceLoaderFactory2.Create(loadOptions, this.GetLogger());
        options.LoadFormat = LoadFormatMapping[this.FileType()];
        options.Encoding = loadOptions.Encoding;
        options.ResourceLoadingCallback = resourceLoadingCallback;
        if (options is ChmLoadOptions)
        {
            ((ChmLoadOptions)options).OriginalFileName = this.GetFileName();
        }

        return options;
    }

    protected override ViewInfo CreateViewInfo(CancellationToken token)
    {
        // The resulting view info pairs the file type with one entry per page.
        List<Page> pages = this.GetPages(token);
        return new ViewInfo(this.FileType(), pages);
    }

    private List<Page> GetPages(CancellationToken token)
    {
        // Mirrors CalculatePageCount: with the flag set on a loaded document only the first page
        // is described.
        int pageCount = this.IsLoaded() && this.GetCustomFlagFour() ? 1 : this.PageCount();
        List<Page> pages = new List<Page>();
        for (int i = 1; i <= pageCount; i++)
        {
            // Cancellation is checked before each page, so a cancelled token stops the loop
            // between pages and throws through the helper.
            CancellationHelper.ThrowIfCancelled(token, this.GetLogger());
            // Page info is zero-based while viewer page numbers start at 1, so page 1 reads index
            // 0. Sizes in points are truncated to int, e.g. a width of 595.3 becomes 595.
            PageInfo pageInfo = this.GetDocument().GetPageInfo(i - 1);
            pages.Add(new Page(i, true, (int)pageInfo.SizeInPoints.Width, (int)pageInfo.SizeInPoints.Height));
        }

        return pages;
    }

    public static Document LoadDocument(Stream stream)
    {
        // Uses default ZenbeMex load options, so the format is whatever the library decides from
        // the stream.
        return LoadDocumentWithOptions(stream, new ZenbeMex.Loading.LoadOptions());
    }

    public static Document LoadDocumentWithOptions(Stream stream, ZenbeMex.Loading.LoadOptions loadOptions)
    {
        // Opens the stream with the license state and evaluation notice passed to the factory.
        return DocumentFactory5.OpenDocument(stream, loadOptions, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
    }

    public static Document LoadDocumentSimple(Stream stream, ZenbeMex.Loading.LoadOptions loadOptions)
    {
        // Same as LoadDocumentWithOptions but passes fixed arguments in place of the license
        // lookup and evaluation notice.
        return DocumentFactory5.OpenDocument(stream, loadOptions, true, string.Empty);
    }

    private void SetPageSize(WordProcessingOptions options)
    {
        foreach (Section section in this.GetDocument().Sections)
        {
            // Null sections are skipped; every other section receives the same page size.
            if (section != null)
            {
                this.ApplyPageSize(section.PageSetup, options.PageSize);
            }
        }
    }

    private void ResolveHtmlPageWidth()
    {
        // Despite its name this list holds every section of the document, not only those
        // containing shapes.
        List<Section> sectionsHaveShapes;
        List<Shape> shapeCollection = this.GetShapeList();
        sectionsHaveShapes = this.GetSectionsList();
        // A document without shapes keeps its page width; returning here also keeps both width
        // helpers from indexing an empty list.
        if (shapeCollection.Count <= 0)
        {
            return;
        }

        if (sectionsHaveShapes.Count > 0)
        {
            double maxShapeWidth = this.GetMaxShapeWidth(shapeCollection);
            double maxPageWidth = this.GetMaxSectionPageWidth(sectionsHaveShapes);
            // Widens only when some shape is wider than the widest page. Example: widest shape
            // 700, widest page 612, margins 5 and 5 give every section a custom width of 710.
            if (maxShapeWidth > maxPageWidth)
            {
                foreach (Section section in sectionsHaveShapes)
                {
                    section.PageSetup.PaperSize = PaperSize.Custom;
                    section.PageSetup.PageWidth = maxShapeWidth + section.PageSetup.LeftMargin + section.PageSetup.RightMargin;
                }
            }
        }
    }

    private void ApplyPageSize(PageSetup value, GalnoRas.Viewer.Options.PageSize pageSize)
    {
        // Unknown cannot be mapped, so callers pass it only after checking for it; reaching this
        // throws.
        if (pageSize == GalnoRas.Viewer.Options.PageSize.Unknown)
        {
            throw new GalnoRasViewerException("Unable to convert Unknown page size intoAspose.Words.PageSetup, please set any other value for the page size.");
        }

        switch (pageSize)
        {
            case GalnoRas.Viewer.Options.PageSize.Letter:
                value.PaperSize = PaperSize.Letter;
                break;
            case GalnoRas.Viewer.Options.PageSize.Ledger:
                value.PaperSize = PaperSize.Ledger;
                break;
            case GalnoRas.Viewer.Options.PageSize.A4:
                value.PaperSize = PaperSize.A4;
                break;
            case GalnoRas.Viewer.Options.PageSize.A3:
                value.PaperSize = PaperSize.A3;
                break;
            case GalnoRas.Viewer.Options.PageSize.A2:
                // A2, A1 and A0 are set through a custom paper size with explicit width and
                // height; page sizes not listed in the switch leave the page setup unchanged.
                value.PaperSize = PaperSize.Custom;
                value.PageWidth = 1191;
                value.PageHeight = 1684;
                break;
            case GalnoRas.Viewer.Options.PageSize.A1:
                value.PaperSize = PaperSize.Custom;
                value.PageWidth = 1684;
                value.PageHeight = 2384;
                break;
            case GalnoRas.Viewer.Options.PageSize.A0:
                value.PaperSize = PaperSize.Custom;
                value.PageWidth = 2384;
                value.PageHeight = 3370;
                break;
        }
    }

    private double GetMaxSectionPageWidth(List<Section> sections)
    {
        // Expects a non-empty list; the first section seeds the maximum and the loop compares the
        // rest.
        double maxPageWidth = sections[0].PageSetup.PageWidth;
        for (int i = 1; i < sections.Count; i++)
        {
            if (sections[i].PageSetup.PageWidth > maxPageWidth)
            {
                maxPageWidth = sections[i].PageSetup.PageWidth;
            }
        }

        return maxPageWidth;
    }

    private double GetMaxShapeWidth(List<Shape> shapes)
    {
        // Expects a non-empty list; ResolveHtmlPageWidth checks for that before calling.
        double maxShapeWidth = shapes[0].Width;
        for (int i = 1; i < shapes.Count; i++)
        {
            if (shapes[i].Width > maxShapeWidth)
            {
                maxShapeWidth = shapes[i].Width;
            }
        }

        return maxShapeWidth;
    }

    private List<Shape> GetShapeList()
    {
        List<Shape> shapeCollection = new List<Shape>();
        // Collects shapes from anywhere in the document tree, including nested ones; nodes that do
        // not cast to Shape are skipped.
        foreach (Node shapeItem in this.GetDocument().GetChildNodes(NodeType.Shape, true))
        {
            Shape shape = shapeItem as Shape;
            if (shape != null)
            {
                shapeCollection.Add(shape);
            }
        }

        return shapeCollection;
    }

    private List<Section> GetSectionsList()
    {
        List<Section> sectionsHaveShapes = new List<Section>();
        // Every section found in the tree is added; no shape test is made here.
        foreach (Node sectionItem in this.GetDocument().GetChildNodes(NodeType.Section, true))
        {
            Section section = sectionItem as Section;
            if (section != null)
            {
                sectionsHaveShapes.Add(section);
            }
        }

        return sectionsHaveShapes;
    }

    private void InsertBarCodeGenerator()
    {
        bool hasBarCode = false;
        // Stops at the first display-barcode field, since one is enough to need the generator.
        foreach (Field field in this.GetDocument().Range.Fields)
        {
            if (field is FieldDisplayBarcode)
            {
                hasBarCode = true;
                break;
            }
        }

        if (hasBarCode)
        {
            // The generator must be in place before UpdateFields so barcode fields can produce
            // their images; UpdateFields refreshes every field in the document, not only barcodes.
            this.GetDocument().FieldOptions.BarcodeGenerator = new BarcodeGeneratorAdapter();
            this.GetDocument().UpdateFields();
        }
    }
}
