/*
 * Loads a presentation through Aspose.Slides and records its size, slide count, file type and
 * per-slide page info. It also moves slide comments out of the presentation into annotations on
 * the matching slide pages. For comparison, it meters input size when the license has expired,
 * derives character ranges from all shape and table text, and picks author metadata. It then
 * compares page and VBA nodes against one or more changed sources and stamps changed nodes with
 * the changed document's label. Multiple sources are compared one by one and the per-source
 * results merged. The presentation stays open until Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;

using Aspose.Slides;

using GalnoRas.Comparison;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Localization;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

//
// Summary:
//     Class PptDocumentInfo - support all formats, which work with Aspose.Slides
internal sealed class PptDocumentInfo : ComparisonSourceBase2, IDocumentInfo
{
    // Summary:
    //     length of Stream
    private readonly long length;

    // Summary:
    //     Aspose.Slides presentation
    private readonly Aspose.Slides.IPresentation presentation;

    // Summary:
    //     id of format (Aspose)
    private readonly Aspose.Slides.Export.SaveFormat format;

    /// <summary>
    /// Built on first access to Pages and cached; one entry per slide, in slide order.
    /// </summary>
    private List<MeasuredElement> pages;

    /// <summary>
    /// Gets or sets the file type.
    /// </summary>
    /// <value>The type of the file.</value>
    public FileType FileType { get; set; }

    /// <summary>
    /// Gets or sets the count of pages.
    /// </summary>
    /// <value>The count of pages.</value>
    public int PageCount { get; set; }

    /// <summary>
    /// Gets or sets the size of the file in bytes.
    /// </summary>
    /// <value>The size.</value>
    public long Size { get; set; }

    /// <summary>
    /// Info about page in document
    /// </summary>
    /// <value></value>
    public List<PageInfo> PagesInfo { get; set; }

    /// <summary>
    /// Detects the format, captures the stream length, loads the presentation and fills page info.
    /// Aspose format and password errors are logged and rethrown as the comparison library's own
    /// exceptions; anything else is rethrown unchanged.
    /// </summary>
    internal PptDocumentInfo(Document file)
    {
        try
        {
            this.format = GetFormat(file);
            this.length = file.Stream.Length;
            // Format detection reads the same stream, so it is rewound to the start before
            // loading.
            file.Stream.Position = 0;
            var options = new Aspose.Slides.LoadOptions();
            if (!string.IsNullOrEmpty(file.Password))
            {
                options.Password = file.Password;
            }

            // True when the license is a trial or has expired; it is passed with the load options
            // to TypeInstanceLocator before the presentation is opened.
            bool isUnlimitedLicense = GalnoRas.Comparison.License.IsTrialLicense ||
                                      GalnoRas.Comparison.License.IsLicenseExpired;
            TypeInstanceLocator.CompareWithInstance(options, isUnlimitedLicense);
            this.presentation = new Aspose.Slides.Presentation(file.Stream, options);

            this.PagesInfo = new List<PageInfo>();
            this.PageCount = presentation.Slides.Count;
            this.Size = this.length; //bytes
            this.FileType = this.GetFileType();

            for (int i = 1; i <= PageCount; ++i)
            {
                // Every entry uses the presentation-wide slide size truncated to int, numbered
                // from 1; BuildPagesInfo reads each page's own size instead.
                this.PagesInfo.Add(new PageInfo(i, (int)presentation.SlideSize.Size.Width,
                    (int)presentation.SlideSize.Size.Height));
            }
        }
        catch (Aspose.Slides.PptUnsupportedFormatException ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
            throw new SlidesFormatException();
        }
        catch (Aspose.Slides.PptxUnsupportedFormatException ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
            throw new SlidesFormatException();
        }
        catch (Aspose.Slides.InvalidPasswordException ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
            throw new InvalidPasswordException2();
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
            throw;
        }

        // Runs only after a successful load and outside the try, so its errors are not remapped;
        // it logs and absorbs them itself.
        this.TryRemoveAuthorsFromPresentation();
    }

    /// <summary>
    /// Maps the three recognized source formats; anything else becomes UNKNOWN.
    /// </summary>
    private FileType GetFileType()
    {
        switch (presentation.SourceFormat)
        {
            case SourceFormat.Odp:
                return FileType.ODP;
            case SourceFormat.Ppt:
                return FileType.PPT;
            case SourceFormat.Pptx:
                return FileType.PPTX;
            default:
                break;
        }

        return FileType.UNKNOWN;
    }

    private void TryRemoveAuthorsFromPresentation()
    {
        CultureInfo culture;
        // Reports a missing presentation with the localized incorrect-password message, using
        // en-US when the current culture is not supported.
        if (presentation == null)
        {
            culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            if (!SupportedLocales.IsLocaleSupported(culture))
            {
                string messageDebug = "current culture is not supported, set default culture";
                LoggerHub.LogWarning(messageDebug);
                culture = new CultureInfo("en-US");
            }

            Localizer localized = new Localizer();
            throw new ArgumentException(localized.GetLocalizedString("INCORRECT.PASSWORD", culture));
        }

        try
        {
            // Each comment becomes a change annotation on its slide's page; SlideNumber is
            // 1-based, so slide 3 maps to Pages[2]. Clearing every author's comments afterwards
            // keeps them out of the presentation itself. Any exception is logged and swallowed,
            // leaving whatever was moved so far.
            foreach (Aspose.Slides.ICommentAuthor author in presentation.CommentAuthors)
            {
                foreach (Aspose.Slides.IComment Comment in author.Comments)
                {
                    MeasuredElement page = Pages[Comment.Slide.SlideNumber - 1];
                    CachingItem comment = new CommentChange(Comment.Author.Name, Comment.Author.Initials, Comment.Text, Comment.CreatedTime.Date, Comment.Position);
                    page.GetAnnotations().Add(comment);
                }

                author.Comments.Clear();
            }
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(GetType().Name + ": ", ex);
        }
    }

    /// <summary>
    /// Copies author, last saver, company and the creation, save and print times from the document
    /// properties.
    /// </summary>
    internal override FileAuthorMetadata GetAuthorMetadata()
    {
        FileAuthorMetadata metadata = new FileAuthorMetadata();
        metadata.Author = presentation.DocumentProperties.Author;
        metadata.LastSaveBy = presentation.DocumentProperties.LastSavedBy;
        metadata.Company = presentation.DocumentProperties.Company;
        metadata.CreationTime = presentation.DocumentProperties.CreatedTime;
        metadata.ModificationTime = presentation.DocumentProperties.LastSavedTime;
        metadata.LastPrintTime = presentation.DocumentProperties.LastPrinted;
        return metadata;
    }

    internal override IComparisonResult Compare(ComparisonSourceBase2 changedDoc, CompareOptions comparerOptions, SaveOptions saveOptions)
    {
        #region compare

        // Metering uses the combined byte length in binary megabytes and records it as both
        // quantity and units. Example: 3,145,728 + 1,048,576 bytes gives 4.0.
        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            double totalLength = length + changedDoc.GetLength();
            double oneMegabyte = 1048576.0/*1Mb = 2^20 bytes = 1048576 bytes */;
            double megabytesCount = totalLength / oneMegabyte;
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(megabytesCount);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(megabytesCount);

            RuntimeBridge.GetInstance().Refresh();
        }

        // Character ranges come from the text of both documents concatenated.
        comparerOptions.SetCharRangesFromText(this.GetText() + changedDoc.GetText());
        // Source and Target copy metadata from this or the changed document; any other setting
        // uses the metadata supplied in the save options.
        switch (saveOptions.CloneMetadataType)
        {
            case MetadataType.Source:
                comparerOptions.SetAuthorMetadata(this.GetAuthorMetadata());
                break;
            case MetadataType.Target:
                comparerOptions.SetAuthorMetadata(changedDoc.GetAuthorMetadata());
                break;
            default:
                comparerOptions.SetAuthorMetadata(saveOptions.FileAuthorMetadata);
                break;
        }

        var comparer = new DocumentComparer4();
        LoggerHub.LogTrace("Start comparing presentation.");
        // Each side is its slide pages in order, followed by its VBA node when one exists.
        List<ComparisonNode3> comparedChanges = comparer.CompareDocuments(GetComparisonChanges(this),
            GetComparisonChanges(changedDoc),
            comparerOptions,
            new ChangeOptionsFactory());
        LoggerHub.LogTrace("End comparing presentation.");

        // Stamps changed nodes with the changed document's label before the result wraps them with
        // the detected save format.
        this.WriteAuthors(comparedChanges, changedDoc.GetLabel());
        return new PresentationChangeHandler(comparerOptions, comparedChanges, format);

        #endregion
    }

    internal override IComparisonResult Compare(List<ComparisonSourceBase2> changedDocs, CompareOptions comparerOptions, SaveOptions saveOptions)
    {
        // Meters this document plus every changed document, summed before dividing by 2^20.
        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            double totalLength = 0;
            for (int i = 0; i < changedDocs.Count; i++)
            {
                totalLength += changedDocs[i].GetLength();
            }
            totalLength = length + totalLength;
            double oneMegabyte = 1048576.0/*1Mb = 2^20 bytes = 1048576 bytes */;
            double megabytesCount = totalLength / oneMegabyte;
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(megabytesCount);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(megabytesCount);

            RuntimeBridge.GetInstance().Refresh();
        }

        switch (saveOptions.CloneMetadataType)
        {
            case MetadataType.Source:
                comparerOptions.SetAuthorMetadata(this.GetAuthorMetadata());
                break;
            case MetadataType.Target:
                comparerOptions.SetAuthorMetadata(changedDocs[0].GetAuthorMetadata());
                break;
            default:
                comparerOptions.SetAuthorMetadata(saveOptions.FileAuthorMetadata);
                break;
        }

        List<IComparisonResult> retList = new List<IComparisonResult>();
        // Compares against each changed document in turn, resetting the character ranges to this
        // document's text plus that document's text.
        for (int i = 0; i < changedDocs.Count; i++)
        {
            comparerOptions.SetCharRangesFromText(this.GetText() + changedDocs[i].GetText());
            retList.Add(this.Compare(changedDocs[i], comparerOptions, saveOptions));
        }

        #region PowerPoint's Details

        List<List<ComparisonNode3>> comparedResultList = new List<List<ComparisonNode3>>();
        for (int i = 0; i < retList.Count; i++)
        {
            // The cast holds because the single-document Compare always returns a
            // PresentationChangeHandler.
            PresentationChangeHandler readedResult = (PresentationChangeHandler)retList[i];
            comparedResultList.Add(readedResult.GetNodes());
        }
        LoggerHub.LogTrace("comparing " + changedDocs.Count.ToString() + " presentations");
        DocumentDiffer2 merger = new DocumentDiffer2();
        // Word separators are turned on just before the per-document node lists are merged.
        comparerOptions.SetWordSeparatorsEnabled(true);
        LoggerHub.LogTrace("Start comparing presentations.");
        List<ComparisonNode3> mergedMultipleChanges = merger.SafeCompare(comparedResultList.ToArray());
        LoggerHub.LogTrace("End comparing presentations.");

        return new PresentationChangeHandler(comparerOptions, mergedMultipleChanges, format);

        #endregion
    }

    /// <summary>
    /// Pages come first, then the VBA project node if present; the VBA node is converted to a
    /// comparison node by cast.
    /// </summary>
    private static ComparisonNode3[] GetComparisonChanges(ComparisonSourceBase2 source)
    {
        var result = new List<ComparisonNode3>();
        result.AddRange(source.Pages.ToArray());
        if (source.GetVbaProject() != null)
        {
            result.Add((ComparisonNode3)source.GetVbaProject());
        }
        return result.ToArray();
    }

    //get pages from document
    internal sealed override List<MeasuredElement> Pages
    {
        get
        {
            if (pages == null)
            {
                pages = new List<MeasuredElement>();
                foreach (ISlide slide in presentation.Slides)
                {
                    pages.Add(new SlideItem(slide));
                }
            }

            return pages;
        }
    }

    internal sealed override ColumnSource GetVbaProject()
    {
        // Null when the presentation has no VBA project, so no VBA node joins the comparison.
        return this.presentation.VbaProject == null ? null : new VbaProjectNode(this.presentation.VbaProject);
    }

    /// <summary>
    /// Release resources
    /// </summary>
    public override void Dispose()
    {
        this.presentation.Dispose();
    }

    /// <summary>
    /// Concatenates auto-shape text frames and every table cell's text across all slides, with no
    /// separators; used here to derive character ranges.
    /// </summary>
    internal override string GetText()
    {
        StringBuilder sb = new StringBuilder();
        foreach (ISlide cngSlide in presentation.Slides)
        {
            for (int shapeId = 0; shapeId < cngSlide.Shapes.Count; shapeId++)
            {
                IShape Changedshape = cngSlide.Shapes[shapeId];

                if (Changedshape is IAutoShape)
                {
                    IAutoShape autoShape = (IAutoShape)Changedshape;
                    if (autoShape.TextFrame != null)
                    {
                        sb.Append(autoShape.TextFrame.Text);
                    }
                }

                if (Changedshape is ITable)
                {
                    var table = (ITable)Changedshape;

                    for (int row = 0; row < table.Rows.Count; row++)
                        for (int cell = 0; cell < table.Rows[row].Count; cell++)
                        {
                            sb.Append(table.Rows[row][cell].TextFrame.Text);
                        }
                }
            }

        }

        return sb.ToString();
    }

    internal override long GetLength()
    {
        return this.length;
    }

    public override string GetLabel()
    {
        // Falls back to a fixed placeholder when the last saver is null; an empty name is returned
        // as is.
        if (presentation.DocumentProperties.LastSavedBy == null)
        {
            return "Authors does not exist.";
        }
        return presentation.DocumentProperties.LastSavedBy;
    }

    // Summary:
    //     Write authors of changed elements
    // Parameters:
    //   changes:expected argument
    //
    //   author:expected argument
    private void WriteAuthors(List<ComparisonNode3> changes, string author)
    {
        // Walks depth-first. A node is stamped when its change type is not NotModified or it
        // carries styles; then its children, and for page elements its annotations, are walked the
        // same way.
        for (int i = 0; i < changes.Count; i++)
        {
            if (changes[i].ReadChangeType() != ChangeType.NotModified || changes[i].GetStyles().Count > 0)
            {
                WriteAuthor(changes[i], author);
            }
            if (changes[i].ReadChildren().Count > 0)
            {
                WriteAuthors(changes[i].ReadChildren(), author);
            }

            if (changes[i] is MeasuredElement)
            {
                // Annotations are copied into a list so the same recursive method can walk them.
                var changeList = new List<ComparisonNode3>();
                foreach (ComparisonNode3 item in ((MeasuredElement)changes[i]).GetAnnotations())
                {
                    changeList.Add(item);
                }
                WriteAuthors(changeList, author);
            }
        }
    }

    // Summary:
    //     Write author of changed element
    // Parameters:
    //   change:expected argument
    //
    //   author:expected argument
    private static void WriteAuthor(ComparisonNode3 change, string author)
    {
        //Added element
        if (change.ReadChangeType() == ChangeType.Inserted)
        {
            change.SetText(author);
            return;
        }
        //Removed element
        else if (change.ReadChangeType() == ChangeType.Deleted || change.GetStyles().Count > 0)
        {
            // Replaces any existing labels with a single-entry list holding the author. An
            // inserted node never reaches here even if styled, and a node matching neither case is
            // left untouched.
            change.SetLabels(new List<string>());
            change.GetLabels().Add(author);
            return;
        }
    }

    /// <summary>
    /// Parses the detected format's name as a Slides save format. Any failure, including a name
    /// with no matching member, yields the enum's default value.
    /// </summary>
    private static Aspose.Slides.Export.SaveFormat GetFormat(Document doc)
    {
        FileFormatDetector detector = new FileFormatDetector();
        Type type = typeof(Aspose.Slides.Export.SaveFormat);
        try
        {
            DocumentFormat2 docType = detector.DetectWithPassword(new StreamSource(doc.Stream), doc.Password);
            return (Aspose.Slides.Export.SaveFormat)Enum.Parse(type, docType.ToString());
        }
        catch
        {
            return default(Aspose.Slides.Export.SaveFormat);
        }
    }

    /// <summary>
    /// Gets file Page Info
    /// </summary>
    /// <param name="document">file</param>
    /// <returns>Page Info</returns>
    public static List<PageInfo> BuildPagesInfo(PptDocumentInfo document)
    {
        // Numbering starts at 1, and each entry takes the page's own width and height truncated to
        // int.
        List<PageInfo> pagesInfo = new List<PageInfo>();
        int index = 1;
        foreach (MeasuredElement slide in document.Pages)
        {
            PageInfo pageInfo = new PageInfo(index++, (int)slide.GetWidth(), (int)slide.GetHeight());
            pagesInfo.Add(pageInfo);
        }

        return pagesInfo;
    }
}
