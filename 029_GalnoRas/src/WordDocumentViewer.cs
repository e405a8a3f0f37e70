/*
 * Prepares a loaded word-processing document for viewing and describes its pages. Load applies a
 * fixed sequence of edits to the payload document: fonts, optional field update, removal of custom
 * XML and hidden runs, file-name and margin setup, page options, barcode fields, default-font
 * substitution, and finally the HTML page-break flag. That flag later makes CountPages report a
 * single page for HTML and HTM input, and CreateViewInfo builds one Page per counted page from the
 * document's page layout. The _fieldsUpdated flag is shared by every path that updates fields, so
 * the payload's fields are updated at most once per viewer. The static LoadDocument helpers open a
 * document from a stream.
 */
using System;
using System.Collections.Generic;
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
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using DocumentSection = ZenbeMex.Section;
using DocumentPageSize = ZenbeMex.PaperSize;
using PageSetup = ZenbeMex.PageSetup;
using PageSize = GalnoRas.Viewer.Options.PageSize;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;
using WordsLoadOptions = ZenbeMex.Loading.LoadOptions;

/// <summary>
/// Word processing document view.
/// </summary>
internal sealed class WordDocumentViewer : DocumentViewerBase<Document>
{
    private CancellationToken _cancellationToken;
    /// <summary>
    /// Set at the end of Load and read only by CountPages, and only for HTM and HTML files.
    /// </summary>
    private bool _htmlWithoutPageBreaks;
    /// <summary>
    /// Set after the first field update so that UpdateDocumentFields skips any later request.
    /// </summary>
    private bool _fieldsUpdated;

    public WordDocumentViewer(ILogger logger) : base(logger) { }

    /// <summary>
    /// Maps the viewer's file types to library load formats, and ResolveLoadOptions rejects any
    /// type missing from this map. TXT and XML both load as plain text, HTM and HTML share the Html
    /// format, and MHT and MHTML share Mhtml.
    /// </summary>
    private static readonly Dictionary<FileType, LoadFormat> LoadFormats = new Dictionary<FileType, LoadFormat>
    {
        {FileType.DOC,  LoadFormat.Doc},
        {FileType.CHM,  LoadFormat.Chm},
        {FileType.DOCX, LoadFormat.Docx},
        {FileType.DOCM, LoadFormat.Docm},
        {FileType.DOT,  LoadFormat.Dot},
        {FileType.DOTM, LoadFormat.Dotm},
        {FileType.DOTX, LoadFormat.Dotx},
        {FileType.RTF,  LoadFormat.Rtf},
        {FileType.MOBI,  LoadFormat.Mobi},
        {FileType.AZW3,  LoadFormat.Azw3},
        {FileType.TXT,  LoadFormat.Text},
        {FileType.XML,  LoadFormat.Text},
        {FileType.ODT,  LoadFormat.Odt},
        {FileType.OTT,  LoadFormat.Ott},
        {FileType.HTML, LoadFormat.Html},
        {FileType.HTM,  LoadFormat.Html},
        {FileType.MHT,  LoadFormat.Mhtml},
        {FileType.MHTML,  LoadFormat.Mhtml},
        { FileType.MD, LoadFormat.Markdown },
    };

    /// <summary>
    /// Creates saving callback that checks cancellation status.
    /// </summary>
    /// <returns>Saving callback.</returns>
    public IDocumentSavingCallback CreateSavingCallback()
    {
        // Each call builds a new callback around the token currently held in _cancellationToken.
        return new CancellationSavingCallback(_cancellationToken, Logger());
    }

    /// <summary>
    /// Gets page count.
    /// </summary>
    /// <value>Page count.</value>
    protected override int CountPages()
    {
        // For example, an HTML file with three laid-out pages, viewed without page breaks, reports
        // 1; a DOCX reports Payload().PageCount whatever the flag is.
        return GetFileType() == FileType.HTM || GetFileType() == FileType.HTML
            ? _htmlWithoutPageBreaks ? 1 : Payload().PageCount
            : Payload().PageCount;
    }

    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        Preprocessor.Process(this, loadOptions, viewOptions, cancellationToken);
    }

    /// <summary>
    /// Convert loaded document.
    /// </summary>
    /// <param name="viewOptions">View options.</param>
    public override void Load(BaseViewOptions viewOptions)
    {
        FontHelper.AddLocalFontFolder(Payload());

        // When WordProcessingOptions is null, no explicit field update is requested here, although
        // the barcode step below may still trigger one.
        if (viewOptions.WordProcessingOptions != null)
            UpdateDocumentFields(viewOptions.WordProcessingOptions.UpdateFields);

        // Hidden runs and custom XML parts are removed before fields are updated, so field results
        // are computed on the stripped content.
        RemovePrivateInfo();
        SetFileNameFieldOptions();

        // Revisions may be accepted here, before the barcode fields are updated on the next line.
        ProcessPageOptions(viewOptions);
        UpdateFields();
        ImbueFontsSubstitution(viewOptions);

        // Only these two option types set the flag. Any other type leaves the value from an
        // earlier Load in place.
        if (viewOptions is HtmlViewOptions)
        {
            _htmlWithoutPageBreaks = ((HtmlViewOptions)viewOptions).IsWithoutPageBreaks();
        }
        else if (viewOptions is ViewInfoOptions)
        {
            _htmlWithoutPageBreaks = ((ViewInfoOptions)viewOptions).IsWithoutPageBreaks();
        }
    }

    /// <summary>
    /// A call with false does not set the flag, so a later call with true still updates. For
    /// example, when UpdateFields is false and a barcode is found, UpdateFields() calls this with
    /// true and the update runs.
    /// </summary>
    internal void UpdateDocumentFields(bool updateFields)
    {
        if (_fieldsUpdated)
        {
            return;
        }

        if (!updateFields)
        {
            return;
        }

        if (!_fieldsUpdated)
        {
            if (updateFields)
            {
                Payload().UpdateFields();
                _fieldsUpdated = true;
            }
        }
    }

    private void RemovePrivateInfo()
    {
        Payload().CustomXmlParts.Clear();
        // ToArray takes a snapshot, so removing runs does not alter the sequence being enumerated.
        foreach (Run run in Payload().GetChildNodes(NodeType.Run, true).ToArray())
        {
            if (run.Font.Hidden)
                run.Remove();
        }
    }

    private void SetFileNameFieldOptions()
    {
        // Runs before fields are updated in Load, so FILENAME fields pick up the resolved name.
        Payload().FieldOptions.FileName = ResolveFileName();

        if (GetFileType() == FileType.HTM || GetFileType() == FileType.HTML)
        {
            foreach (DocumentSection section in Payload().Sections)
            {
                // HTML sections get 5-point side margins here; ProcessPageOptions may later
                // replace these with standard or custom margins.
                section.PageSetup.LeftMargin = 5;
                section.PageSetup.RightMargin = 5;
            }
        }
    }

    private void ImbueFontsSubstitution(BaseViewOptions viewOptions)
    {
        // Runs only when a default font name is given. It replaces the payload's font settings
        // with a new object in which only default-font substitution is enabled, and config,
        // font-info and table substitution are disabled.
        if (!string.IsNullOrEmpty(viewOptions.DefaultFontName))
        {
            var fontSettings = new FontSettings();
            fontSettings.SubstitutionSettings.DefaultFontSubstitution.Enabled = true;
            fontSettings.SubstitutionSettings.DefaultFontSubstitution.DefaultFontName = viewOptions.DefaultFontName;
            fontSettings.SubstitutionSettings.FontConfigSubstitution.Enabled = false;
            fontSettings.SubstitutionSettings.FontInfoSubstitution.Enabled = false;
            fontSettings.SubstitutionSettings.TableSubstitution.Enabled = false;
            Payload().FontSettings = fontSettings;
        }
    }

    private void ProcessPageOptions(BaseViewOptions viewOptions)
    {
        //remove comments
        if (viewOptions.RemoveComments)
            Payload().GetChildNodes(NodeType.Comment, true).Clear();

        var options = viewOptions.WordProcessingOptions;
        // This overload accepts all revisions when the document has them and tracked changes are
        // not to be rendered.
        UpdateFields(options);

        // Setting any one margin counts. SetCustomMargins then changes only the margins that were
        // given and leaves the others as they are.
        var marginsSet = options.LeftMargin != null || options.TopMargin != null || options.RightMargin != null || options.BottomMargin != null;

        // HTML without custom margins gets 5/72/5/72. Non-HTML documents without custom margins
        // keep their own margins.
        if ((GetFileType() == FileType.HTM || GetFileType() == FileType.HTML) && !marginsSet)
        {
            SetStandardMargins(Payload());
        } else if (marginsSet)
        {
            SetCustomMargins(options);
        }

        // HTML with the Default size is widened to fit its shapes; other documents with Default
        // keep their size. Neither branch passes Default to SetPageWidth.
        if (GetFileType() == FileType.HTM || GetFileType() == FileType.HTML)
        {
            if (options.PageSize == PageSize.Default)
            {
                CorrectSectionsPageWidth();
            } else
            {
                ProcessPageWidth(options);
            }

        } else if (options.PageSize != PageSize.Default)
        {
            ProcessPageWidth(options);
        }

        //unlink TOC
        if (options.UnlinkTableOfContents)
            UnlinkTableOfContents(Payload());
    }

    /// <summary>
    /// A hyperlink field with a null Address is taken to be a table-of-contents entry. Its
    /// SubAddress is cleared, the field is updated and then unlinked.
    /// </summary>
    private void UnlinkTableOfContents(Document document)
    {
        foreach (Field field in document.Range.Fields)
        {
            if (field is FieldHyperlink)
            {
                FieldHyperlink hyperLink = (FieldHyperlink)field;

                //detect table of contents
                if (hyperLink.Address == null)
                {
                    hyperLink.SubAddress = null;
                    hyperLink.Update();
                    hyperLink.Unlink();
                }
            }
        }
    }

    private void UpdateFields(WordProcessingOptions options)
    {
        if (Payload().HasRevisions && !options.RenderTrackedChanges)
            Payload().AcceptAllRevisions();
    }

    /// <summary>
    /// Narrow side margins with taller top and bottom margins, all in PageSetup units.
    /// </summary>
    private void SetStandardMargins(Document document)
    {
        foreach (DocumentSection section in document.Sections)
        {
            section.PageSetup.LeftMargin = 5f;
            section.PageSetup.TopMargin = 72f;
            section.PageSetup.RightMargin = 5f;
            section.PageSetup.BottomMargin = 72f;
        }
    }

    private void SetCustomMargins(WordProcessingOptions options)
    {
        foreach (DocumentSection section in Payload().Sections)
        {
            if (options.LeftMargin != null)
            {
                // Each nullable margin is applied only when present and is cast to float.
                section.PageSetup.LeftMargin = (float)options.LeftMargin;
            }

            if (options.TopMargin != null)
            {
                section.PageSetup.TopMargin = (float)options.TopMargin;
            }

            if (options.RightMargin != null)
            {
                section.PageSetup.RightMargin = (float)options.RightMargin;
            }

            if (options.BottomMargin != null)
            {
                section.PageSetup.BottomMargin = (float)options.BottomMargin;
            }
        }
    }

    private string ResolveFileName()
    {
        // The first FILENAME field with a non-empty result wins. Otherwise the document name is
        // used without its extension, so "report.docx" gives "report".
        foreach (Field field in Payload().Range.Fields)
        {
            if (field.Type == FieldType.FieldFileName
                && !string.IsNullOrEmpty(field.Result))
            {
                return field.Result;
            }
        }

        return Path.GetFileNameWithoutExtension(DocumentName());
    }

    private WordsLoadOptions ResolveLoadOptions(LoadOptions options)
    {
        // Throws before any options are built when the file type has no entry in LoadFormats.
        if (!LoadFormats.ContainsKey(GetFileType()))
            throw new GalnoRasViewerException(ErrorMessages.GetWarning());

        // CHM gets the ChmLoadOptions subclass so that OriginalFileName can be set below.
        WordsLoadOptions loadOptions = GetFileType().Equals(FileType.CHM) ? new ChmLoadOptions() : new WordsLoadOptions();
        IResourceLoadingCallback callback = ResourceCallbacks.Create(options, Logger());

        loadOptions.LoadFormat = LoadFormats[GetFileType()];
        loadOptions.Encoding = options.Encoding;
        loadOptions.ResourceLoadingCallback = callback;

        if (loadOptions is ChmLoadOptions)
        {
            ((ChmLoadOptions)loadOptions).OriginalFileName = DocumentName();
        }

        return loadOptions;
    }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        List<Page> pages = GetPages(cancellationToken);
        return new ViewInfo(GetFileType(), pages);
    }

    /// <summary>
    /// Page numbers are 1-based while GetPageInfo takes a 0-based index. Sizes are truncated to
    /// int, so a width of 595.3 points becomes 595. When HTML is counted as one page, only the
    /// first page's info is read.
    /// </summary>
    private List<Page> GetPages(CancellationToken cancellationToken)
    {
        int pageCount = CountPages();
        var pages = new List<Page>();

        for (int pageNumber = 1; pageNumber <= pageCount; pageNumber++)
        {
            // Cancellation is checked before each page, so a long document can stop between pages.
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, Logger());

            PageInfo info = Payload().GetPageInfo(pageNumber - 1);
            pages.Add(new Page(pageNumber, true, (int)info.SizeInPoints.Width, (int)info.SizeInPoints.Height));
        }

        return pages;
    }

    public static Document LoadDocument(Stream stream)
    {
        return LoadDocument(stream, new WordsLoadOptions());
    }

    public static Document LoadDocument(Stream stream, WordsLoadOptions loadOptions)
    {
        // Supplies values from ResourceLoader and ContentTypeInfo to the loader, where
        // LoadDocumentPlain passes true and an empty string.
        return DocumentLoader5.LoadDocument(stream, loadOptions, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
    }

    public static Document LoadDocumentPlain(Stream stream, WordsLoadOptions loadOptions)
    {
        return DocumentLoader5.LoadDocument(stream, loadOptions, true, String.Empty);
    }

    private void ProcessPageWidth(WordProcessingOptions options)
    {
        // Non-section nodes fail the as-cast and are skipped.
        foreach (Node child in Payload().Sections)
        {
            DocumentSection docSection = child as DocumentSection;
            if (docSection != null)
            {
                SetPageWidth(docSection.PageSetup, options.PageSize);
            }
        }
    }

    /// <summary>
    /// For example, if the widest shape is 700 and the widest section is 612, every section becomes
    /// Custom with a width of 700 plus its side margins, so 710 with 5-point margins. Nothing
    /// changes when there are no shapes or no sections.
    /// </summary>
    private void CorrectSectionsPageWidth()
    {
        List<DocumentSection> docSections;
        List<Shape> shapes = GetShapes();

        docSections = GetSections();


        if (shapes.Count > 0 && docSections.Count > 0)
        {
            double shapesMaxWidth = GetMaxWidthByShapes(shapes);
            double sectionsMaxWidth = GetMaxWidthBySections(docSections);
            if (shapesMaxWidth > sectionsMaxWidth)
            {
                foreach (DocumentSection section in docSections)
                {
                    section.PageSetup.PaperSize = DocumentPageSize.Custom;
                    section.PageSetup.PageWidth = shapesMaxWidth + section.PageSetup.LeftMargin +
                                                  section.PageSetup.RightMargin;
                }
            }
        }
    }

    /// <summary>
    /// Letter, Ledger, A4 and A3 use built-in paper sizes. A2, A1 and A0 are set as Custom with
    /// explicit width and height, for example 1191 by 1684 for A2. Default throws.
    /// </summary>
    private void SetPageWidth(PageSetup ps, PageSize pageSize)
    {
        switch (pageSize)
        {
            case PageSize.Letter:
                ps.PaperSize = DocumentPageSize.Letter;
                break;
            case PageSize.Ledger:
                ps.PaperSize = DocumentPageSize.Ledger;
                break;
            case PageSize.A4:
                ps.PaperSize = DocumentPageSize.A4;
                break;
            case PageSize.A3:
                ps.PaperSize = DocumentPageSize.A3;
                break;
            case PageSize.A2:
                ps.PaperSize = DocumentPageSize.Custom;
                ps.PageWidth = 1191;
                ps.PageHeight = 1684;
                break;
            case PageSize.A1:
                ps.PaperSize = DocumentPageSize.Custom;
                ps.PageWidth = 1684;
                ps.PageHeight = 2384;
                break;
            case PageSize.A0:
                ps.PaperSize = DocumentPageSize.Custom;
                ps.PageWidth = 2384;
                ps.PageHeight = 3370;
                break;
            case PageSize.Default:
                throw new GalnoRasViewerException(StringTable.Lookup(678675320));
        }
    }

    /// <summary>
    /// Requires a non-empty list, which CorrectSectionsPageWidth checks through Count &gt; 0. It
    /// starts from the first width and keeps the largest.
    /// </summary>
    private double GetMaxWidthBySections(List<DocumentSection> docSections)
    {
        double sectionsMaxWidth = docSections[0].PageSetup.PageWidth;
        for (int i = 1; i < docSections.Count; i++)
        {
            if (docSections[i].PageSetup.PageWidth > sectionsMaxWidth)
            {
                sectionsMaxWidth = docSections[i].PageSetup.PageWidth;
            }
        }

        return sectionsMaxWidth;
    }

    /// <summary>
    /// Requires a non-empty list; it keeps the largest Width, starting from the first shape.
    /// </summary>
    private double GetMaxWidthByShapes(List<Shape> shapes)
    {
        double shapesMaxWidth = shapes[0].Width;
        for (int i = 1; i < shapes.Count; i++)
        {
            if (shapes[i].Width > shapesMaxWidth)
            {
                shapesMaxWidth = shapes[i].Width;
            }
        }

        return shapesMaxWidth;
    }

    private List<Shape> GetShapes()
    {
        var shapes = new List<Shape>();
        // The deep search collects shapes from every level of the document tree.
        foreach (Node child in Payload().GetChildNodes(NodeType.Shape, true))
        {
            Shape shape = child as Shape;
            if (shape != null)
            {
                shapes.Add(shape);
            }
        }
        return shapes;
    }

    private List<DocumentSection> GetSections()
    {
        var docSections = new List<DocumentSection>();
        // The deep search collects every section node in the document.
        foreach (Node child in Payload().GetChildNodes(NodeType.Section, true))
        {
            DocumentSection docSection = child as DocumentSection;
            if (docSection != null)
            {
                docSections.Add(docSection);
            }
        }
        return docSections;
    }

    private void UpdateFields()
    {
        // The scan stops at the first DISPLAYBARCODE field, since one is enough to need the
        // generator.
        bool hasBarcode = false;
        foreach (Field field in Payload().Range.Fields)
        {
            if (field is FieldDisplayBarcode)
            {
                hasBarcode = true;
                break;
            }
        }

        if (hasBarcode)
        {
            // The generator is assigned before the update so barcode fields can be rendered. If
            // fields were already updated earlier in Load, UpdateDocumentFields(true) returns
            // without updating again.
            Payload().FieldOptions.BarcodeGenerator = new BarcodeImageGenerator();
            UpdateDocumentFields(true);
        }
    }
}
