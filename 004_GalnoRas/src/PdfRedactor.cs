/*
 * Wraps a loaded PDF so the redaction framework can run regex text replacement or box redaction,
 * annotation edits and deletion, XMP metadata edits, image extraction, page rasterization and
 * previews on it. Load must run first: it opens the document into the shared pdfDocument field,
 * which every other operation reads or changes. Save then writes the edited document. Text and
 * annotation operations gather their counters and rejections in a RedactionContext and return a
 * RedactionResult; exceptions are caught there and turned into a failed result. Metadata editing
 * is cached: GetMetadata builds a hash-keyed map of redactors, and ChangeMetadata later looks
 * items up in that map.
 */
using GalnoRas.Redaction;
using GalnoRas.Redaction.Configuration;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Facades;
using DraneZo.Operators;
using DraneZo.Text;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

sealed class PdfRedactor : DocumentFormatInstance, ITextualFormatInstance, IDisposable, IRasterizableDocument, IMetadataAccess, IAnnotatedDocument, IPreviewable, IImageFormatProvider, IPaginatedDocument, IFixedFormatDocument
{
    /// <summary>
    /// Document opened by Load; null until then, and released by Dispose.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Document pdfDocument;

    /// <summary>
    /// True only for the internal instance created by RedactStreamToRaster; it stops Load and
    /// Rasterize from reporting processed bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool isTemporary;

    /// <summary>
    /// Built lazily by the first GetMetadata call and keyed by each MetadataItem's hash code;
    /// OnMetadataItemReplaced re-keys entries so ChangeMetadata can find an item from the object
    /// the caller passes back.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<int, MetadataRedactor> metadataRedactors;




    /// <summary>
    /// Public instances are never temporary, so their loads and rasterizations are metered.
    /// </summary>
    public PdfRedactor()
    {
        this.isTemporary = false;
    }



    /// <summary>
    /// Used only by RedactStreamToRaster, which passes true so the throwaway load is not counted as
    /// usage.
    /// </summary>
    private PdfRedactor(bool tempFile)
    {
        this.isTemporary = tempFile;
    }




    /// <summary>
    /// Runs the base load first, then opens the stream without a password when Password is null or
    /// empty, or with it otherwise. A bad or missing password is mapped to the framework's own
    /// exceptions, so callers can tell "needs a password" apart from "wrong password".
    /// </summary>
    public override void Load(Stream source)
    {
        try
        {
            base.Load(source);
            Document document;
            if (string.IsNullOrEmpty(Password))
            {
                document = PdfDocumentFactory.OpenDocumentFromStream(source);
            }
            else
            {
                document = PdfDocumentFactory.OpenDocumentFromStreamWithPassword(source, Password);
            }
            this.pdfDocument = document;
            base.SetAccessGranted(true);
            // The byte count is reported twice, once to the metered counter and once through the
            // base class, and both use the source length.
            if (!this.isTemporary)
            {
                GalnoRas.Redaction.Metered.ReportProcessedBytes(source.Length);
                base.ReportMeteredUsage(source.Length);
            }
        }
        catch (DraneZo.InvalidPasswordException)
        {
            base.SetAccessGranted(false);
            // No password was supplied, so the document is locked rather than the supplied
            // password being wrong.
            if (string.IsNullOrEmpty(Password))
            {
                throw new PasswordRequiredException();
            }
            throw new IncorrectPasswordException();
        }
    }








    /// <summary>
    /// Two modes: ReplaceString rewrites matching text in place, while DrawBox burns a redaction
    /// annotation over each matching fragment. Any other action type does nothing and yields the
    /// context's default result.
    /// </summary>
    public RedactionResult ReplaceText(Regex regex, ReplacementOptions options)
    {
        RedactionContext context = new RedactionContext();
        try
        {
            if (options.ActionType == ReplacementType.ReplaceString)
            {
                // ReplaceMatches returns the negation of "any replacement was enabled", and this
                // line negates it again before storing it as the rejection flag.
                context.SetUserRejected(!this.ReplaceMatches(regex, options, context.GetRules()));
            }
            else if (options.ActionType == ReplacementType.DrawBox)
            {
                // Searches text-related graphics and annotations as well as page text, so matches
                // inside annotation appearances are found too.
                TextSearchOptions textSearchOptions = new TextSearchOptions(true);
                textSearchOptions.SearchForTextRelatedGraphics = true;
                textSearchOptions.SearchInAnnotations = true;
                TextFragmentAbsorber textFragmentAbsorber = new TextFragmentAbsorber(RegexPatternInfo.BuildPattern(regex, false), textSearchOptions);
                textFragmentAbsorber.Visit(this.pdfDocument);
                TextFragmentCollection textFragments = textFragmentAbsorber.TextFragments;
                // Fragment collections in the PDF library are indexed from 1, so the loop runs
                // from 1 up to and including Count.
                for (int i = 1; i <= textFragments.Count; i++)
                {
                    TextFragment textFragment = textFragments[i];
                    // The filter check comes first, so the DocumentText quota is consumed only for
                    // fragments that pass. Once TryConsume fails, the remaining fragments are left
                    // undrawn.
                    if (this.MatchesFilters(textFragment, options) && context.GetRules().TryConsume(LicenseLevel2.DocumentText))
                    {
                        context.SetUserRejected(!this.DrawRedactionBox(textFragment, options.BoxColor));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            return RedactionResult.Failed(ex.ToString());
        }
        return context.BuildRedactionResult();
    }



    /// <summary>
    /// Finds fragments with the original pattern and filters them by placement. For each fragment
    /// it computes the replacement text through RunRegexRedaction and writes it back into the
    /// fragment. The objectsCount limiter is passed through, so RunRegexRedaction can enforce
    /// quotas.
    /// </summary>
    private bool ReplaceMatches(Regex regex, ReplacementOptions options, TrialLimiter objectsCount)
    {
        bool result = false;
        TextSearchOptions textSearchOptions = new TextSearchOptions(true);
        textSearchOptions.SearchForTextRelatedGraphics = true;
        textSearchOptions.SearchInAnnotations = true;
        RegexPatternInfo patternInfo = new RegexPatternInfo(regex);
        TextFragmentAbsorber textFragmentAbsorber = new TextFragmentAbsorber(patternInfo.GetOriginalPattern(), textSearchOptions);
        textFragmentAbsorber.Visit(this.pdfDocument);
        TextFragmentCollection textFragments = textFragmentAbsorber.TextFragments;
        for (int i = 1; i <= textFragments.Count; i++)
        {
            TextFragment textFragment = textFragments[i];
            if (!this.MatchesFilters(textFragment, options))
            {
                continue;
            }
            string text = textFragment.Text;
            // A regex is chosen per fragment because the library's fragment text may not match the
            // .NET regex directly; see SelectRegex.
            Regex regex2 = this.SelectRegex(patternInfo, text);
            ConversionState state = this.RunRegexRedaction(textFragment.Text, regex2, options.Replacement, objectsCount, RedactionType.Text);
            textFragment.Text = state.GetLabel();
            // Latches to true after the first fragment whose state is enabled; later fragments
            // cannot reset it.
            if (!result)
            {
                result = state.GetEnabled();
            }
        }
        return !result;
    }



    /// <summary>
    /// Every filter must accept the object; a single rejection stops the check, and an empty filter
    /// list accepts everything. The object can be a text fragment, an annotation or an image
    /// placement.
    /// </summary>
    private bool MatchesFilters<T>(T obj, ReplacementOptions options)
    {
        PdfPlacementLocator contentFilter = new PdfPlacementLocator(obj, this.pdfDocument);
        foreach (RedactionFilter filter in options.Filters)
        {
            if (!contentFilter.Accepts(filter))
            {
                return false;
            }
        }
        return true;
    }



    /// <summary>
    /// Keeps the original regex when it has negative lookaround or when the normalized form matches
    /// the fragment. Otherwise it escapes the whole fragment text into a literal pattern. For
    /// example, for a fragment "J. Smith" that the normalized regex does not match, the pattern
    /// becomes "J\. Smith", so the entire fragment is replaced.
    /// </summary>
    private Regex SelectRegex(RegexPatternInfo template, string input)
    {
        Regex regex = null;
        if (template.HasNegativeLookaround() || template.GetNormalizedRegex().IsMatch(input))
        {
            regex = template.GetOriginalRegex();
        }
        else
        {
            regex = new Regex(Regex.Escape(input));
        }
        return regex;
    }



    /// <summary>
    /// Asks for acceptance first and returns that decision even when the fragment text is empty, in
    /// which case nothing is drawn. An accepted fragment gets a redaction annotation that is added
    /// to its page and then applied at once with Redact.
    /// </summary>
    private bool DrawRedactionBox(TextFragment textFragment, System.Drawing.Color color)
    {
        RedactionAnnotation redactionAnnotation = default(RedactionAnnotation);
        bool flag = this.IsRedactionAccepted(new RedactionDescription(RedactionType.Annotation, RedactionActionType.Deletion, textFragment.Text, new TextReplacement(0, textFragment.Text, string.Empty)));
        if (flag && !string.IsNullOrEmpty(textFragment.Text))
        {
            // The box is the fragment rectangle with its bottom and top raised by one unit and its
            // right edge pulled in by one unit.
            RedactionAnnotation redactionAnnotation2 = new RedactionAnnotation(textFragment.Page, new DraneZo.Rectangle(textFragment.Rectangle.LLX, textFragment.Rectangle.LLY + 1.0, textFragment.Rectangle.URX - 1.0, textFragment.Rectangle.URY + 1.0, true));
            redactionAnnotation = redactionAnnotation2;
            // Converts the System.Drawing color channel by channel, keeping alpha, into the
            // library's color type for the fill.
            redactionAnnotation.FillColor = DraneZo.Color.FromArgb(color.A, color.R, color.G, color.B);
            redactionAnnotation.Color = textFragment.TextState.ForegroundColor;
            redactionAnnotation.Repeat = false;
            // The overlay is a run of spaces about as wide as the removed text (see
            // BuildOverlayText). Repeat is off, so the overlay is written once and not tiled.
            redactionAnnotation.OverlayText = this.BuildOverlayText(textFragment);
            textFragment.Page.Annotations.Add(redactionAnnotation);
            redactionAnnotation.Redact();
        }
        return flag;
    }



    /// <summary>
    /// Always writes PDF format. The metering call reads destination.Length, so the stream must
    /// support Length.
    /// </summary>
    public override void Save(Stream destination)
    {
        this.pdfDocument.Save(destination, SaveFormat.Pdf);
        GalnoRas.Redaction.Metered.ReportProcessedBytes(destination.Length);
    }



    /// <summary>
    /// Disposes only the document; repeated calls reach pdfDocument.Dispose again.
    /// </summary>
    public void Dispose()
    {
        if (this.pdfDocument != null)
        {
            this.pdfDocument.Dispose();
        }
    }




    public void Rasterize(Stream destination)
    {
        RasterizationOptions rasterizationOptions = new RasterizationOptions();
        this.Rasterize(destination, rasterizationOptions);
    }



    /// <summary>
    /// Builds a new document with one image-only page per source page: the geometry is copied, the
    /// page is rendered to PNG, optional image transforms run, and the image is stretched over the
    /// MediaBox. Trimming and compliance are handled in SaveWithCompliance, after every page has
    /// been rendered.
    /// </summary>
    public void Rasterize(Stream destination, RasterizationOptions options)
    {
        using Document document = PdfDocumentFactory.CreateDocument();
        foreach (Page item in pdfDocument.Pages)
        {
            Page page = document.Pages.Add();
            CopyPageGeometry(item, page);
            AddImageToPage(page, ApplyAdvancedRasterization(pdfDocument.ConvertPageToPNGMemoryStream(item), options));
        }
        SaveWithCompliance(document, destination, options);
        if (!isTemporary)
        {
            GalnoRas.Redaction.Metered.ReportProcessedBytes(destination.Length);
        }
    }



    /// <summary>
    /// Returns the input stream unchanged unless advanced options are set.
    /// </summary>
    internal static Stream ApplyAdvancedRasterization(Stream source, RasterizationOptions options)
    {
        return options.HasAdvancedOptions ? ImageTransform.ApplyTransforms(source, options.GetImageTransforms()) : source;
    }



    /// <summary>
    /// Margins are zeroed so the image placed later by AddImageToPage is not inset. Rect, MediaBox
    /// and CropBox are copied as new rectangles rather than shared with the source page.
    /// </summary>
    internal static void CopyPageGeometry(Page sourcePage, Page destinationPage)
    {
        destinationPage.PageInfo.Margin.Bottom = 0.0;
        destinationPage.PageInfo.Margin.Top = 0.0;
        destinationPage.PageInfo.Margin.Left = 0.0;
        destinationPage.PageInfo.Margin.Right = 0.0;
        destinationPage.Rect = new DraneZo.Rectangle(sourcePage.Rect.LLX, sourcePage.Rect.LLY, sourcePage.Rect.URX, sourcePage.Rect.URY, true);
        destinationPage.MediaBox = new DraneZo.Rectangle(sourcePage.MediaBox.LLX, sourcePage.MediaBox.LLY, sourcePage.MediaBox.URX, sourcePage.MediaBox.URY, true);
        destinationPage.CropBox = new DraneZo.Rectangle(sourcePage.CropBox.LLX, sourcePage.CropBox.LLY, sourcePage.CropBox.URX, sourcePage.CropBox.URY, true);
    }



    /// <summary>
    /// Draws the most recently added image resource over the whole MediaBox, between GSave and
    /// GRestore, so the transform does not leak into later content. The box corners are truncated
    /// to integers first.
    /// </summary>
    internal static void AddImageToPage(Page page, Stream imageStream)
    {
        if (imageStream == null)
        {
            throw new ArgumentException("Cannot read image from stream", "imageStream");
        }
        int num = (int)page.MediaBox.LLX;
        int num2 = (int)page.MediaBox.LLY;
        int num3 = (int)page.MediaBox.URX;
        int num4 = (int)page.MediaBox.URY;
        page.Resources.Images.Add(imageStream);
        page.Contents.Add(new GSave());
        DraneZo.Rectangle rectangle = new DraneZo.Rectangle(num, num2, num3, num4, true);
        // Images are drawn into a unit square, so this matrix scales it to the box and moves it to
        // the box's corner. For a MediaBox of 0,0,612,792 it is [612, 0, 0, 792, 0, 0].
        Matrix matrix = new Matrix(new double[6]
        {
        rectangle.URX - rectangle.LLX,
        0.0,
        0.0,
        rectangle.URY - rectangle.LLY,
        rectangle.LLX,
        rectangle.LLY
        });
        page.Contents.Add(new ConcatenateMatrix(matrix));
        // Resource images are indexed from 1, so index Count picks the image added just above.
        DraneZo.XImage xImage = page.Resources.Images[page.Resources.Images.Count];
        page.Contents.Add(new DraneZo.Operators.Do(xImage.Name));
        page.Contents.Add(new GRestore());
    }



    /// <summary>
    /// Loads, rasterizes and disposes in one call, using a temporary instance so the load and the
    /// rasterization are not metered.
    /// </summary>
    public static void RedactStreamToRaster(Stream source, Stream destination, RasterizationOptions options)
    {
        using PdfRedactor redactor = new PdfRedactor(tempFile: true);
        redactor.Initialize(new DocumentFormatConfiguration
        {
            DocumentType = typeof(PdfRedactor)
        }, new RedactorSettings());
        redactor.Load(source);
        redactor.Rasterize(destination, options);
    }



    /// <summary>
    /// The first call walks the document-level XMP metadata and the metadata of each placed image
    /// (categories "Image1", "Image2", and so on, following placement order) and fills the redactor
    /// cache. Later calls rebuild the collection from the cache only, so they reflect replaced
    /// items without walking the document again.
    /// </summary>
    public MetadataCollection GetMetadata()
    {
        MetadataCollection metadataCollection = new MetadataCollection();
        if (this.metadataRedactors == null)
        {
            this.metadataRedactors = new System.Collections.Generic.Dictionary<int, MetadataRedactor>();
            this.CollectMetadata(metadataCollection, string.Empty, pdfDocument.Metadata, isCustom: false);
            ImagePlacementAbsorber imagePlacementAbsorber = new ImagePlacementAbsorber();
            imagePlacementAbsorber.Visit(pdfDocument);
            for (int i = 1; i <= imagePlacementAbsorber.ImagePlacements.Count; i++)
            {
                if (imagePlacementAbsorber.ImagePlacements[i].Image.Metadata != null)
                {
                    this.CollectMetadata(metadataCollection, "Image" + i.ToString(), imagePlacementAbsorber.ImagePlacements[i].Image.Metadata, isCustom: true);
                }
            }
        }
        else
        {
            foreach (MetadataRedactor value in this.metadataRedactors.Values)
            {
                metadataCollection.Add(value.GetDictionaryKey(), value.Item());
            }
        }
        return metadataCollection;
    }



    /// <summary>
    /// A child takes the category and IsCustom flag of its parent item, and gets its own name and
    /// filter. Registering the clone handler keeps the cache key current if the child item is
    /// replaced.
    /// </summary>
    private MetadataItem CreateChildItem(MetadataRedactor internalMetadata, string category, MetadataFilters filter)
    {
        string category2 = internalMetadata.Item().Category;
        MetadataItem metadataItem = new MetadataItem
        {
            OriginalName = category,
            Filter = filter,
            IsCustom = internalMetadata.Item().IsCustom,
            Category = category2
        };
        metadataItem.AddCloneHandler(new MetadataItemComparer(this.OnMetadataItemReplaced));
        return metadataItem;
    }



    /// <summary>
    /// Recurses through the XMP value tree. Each element of a non-empty array becomes an indexed
    /// child, and each named value becomes a keyed child; both are wired to write back through the
    /// root node. A scalar adds its string to the parent item's Values, and an empty array adds
    /// nothing.
    /// </summary>
    private void BuildChildren(XmpMetadataItem3 node, MetadataRedactor parent, MetadataFilters filter)
    {
        if (parent.XmpValue().IsArray)
        {
            DraneZo.XmpValue[] array = parent.XmpValue().ToArray();
            if (array != null && array.Length != 0)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    XmpMetadataItem2 arrayItem = new XmpMetadataItem2(this.CreateChildItem(parent, parent.Item().OriginalName, filter), array[i], i, parent.XmpValue());
                    // Recursion runs before the child is added to its parent, so a child's whole
                    // subtree is built first.
                    this.BuildChildren(node, arrayItem, filter);
                    parent.Children().Add(arrayItem);
                    arrayItem.AddHandler(new MetadataItemHandler(node.WriteItem));
                }
                return;
            }
        }
        else if (parent.XmpValue().IsNamedValues)
        {
            System.Collections.Generic.Dictionary<string, DraneZo.XmpValue> dictionary = parent.XmpValue().ToDictionary();
            foreach (string key in dictionary.Keys)
            {
                XmpMetadataItem namedItem = new XmpMetadataItem(this.CreateChildItem(parent, key, filter), dictionary[key], key, parent.XmpValue());
                this.BuildChildren(node, namedItem, filter);
                parent.Children().Add(namedItem);
                namedItem.AddChangeHandler(new MetadataItemHandler(node.WriteItem));
            }
        }
        else
        {
            parent.Item().Values.Add(parent.XmpValue().ToString() ?? string.Empty);
        }
    }



    /// <summary>
    /// Each metadata key becomes a root redactor whose tree is built by BuildChildren. Only a root
    /// that holds values itself (a scalar) is published and cached under its own entry;
    /// CollectValues then adds entries from the root's children.
    /// </summary>
    private void CollectMetadata(MetadataCollection packages, string category, DraneZo.Metadata pdfMetadata, bool isCustom)
    {
        foreach (string key in pdfMetadata.Keys)
        {
            DraneZo.XmpValue obj = pdfMetadata[key];
            MetadataItem metadataItem = new MetadataItem
            {
                OriginalName = key,
                Filter = this.ParseMetadataFilter(key),
                Category = category,
                IsCustom = isCustom
            };
            metadataItem.AddCloneHandler(new MetadataItemComparer(this.OnMetadataItemReplaced));
            XmpMetadataItem3 rootItem = new XmpMetadataItem3(metadataItem, obj, pdfMetadata);
            this.BuildChildren(rootItem, rootItem, metadataItem.Filter);
            if (rootItem.Item().Values.Count > 0)
            {
                packages.Add(rootItem.GetDictionaryKey(), rootItem.Item());
                this.metadataRedactors.Add(rootItem.Item().GetHashCode(), rootItem);
            }
            rootItem.CollectValues(packages, this.metadataRedactors, key);
        }
    }



    /// <summary>
    /// Moves the cache entry from the old item's hash to the new item's hash and points the
    /// redactor at the new item. Items that are not in the cache are ignored.
    /// </summary>
    private void OnMetadataItemReplaced(MetadataItem metadataItem, MetadataItem newPackage)
    {
        int hashCode = metadataItem.GetHashCode();
        if (this.metadataRedactors.ContainsKey(hashCode))
        {
            MetadataRedactor value = this.metadataRedactors[hashCode];
            this.metadataRedactors.Remove(hashCode);
            value.SetItem(newPackage);
            this.metadataRedactors.Add(newPackage.GetHashCode(), value);
        }
    }



    /// <summary>
    /// GetMetadata must have been called, and the item must come from it. Otherwise the dictionary
    /// access throws, and the exception is returned as a failed result.
    /// </summary>
    public RedactionResult ChangeMetadata(MetadataItem metadata)
    {
        try
        {
            this.metadataRedactors[metadata.GetHashCode()].Redact(metadata);
            this.UpdateDocumentInfo(metadata);
            return RedactionResult.Successful();
        }
        catch (Exception ex)
        {
            return RedactionResult.Failed(ex.ToString());
        }
    }

    /// <summary>
    /// Mirrors the edited XMP values into the document Info dictionary. Title, Author and Keywords
    /// take the item's ActualValue, while the two time filters are set to the current local time
    /// whatever the value was. Other filters leave Info untouched.
    /// </summary>
    private void UpdateDocumentInfo(MetadataItem metadataItem)
    {
        if (metadataItem.Filter == MetadataFilters.Title)
        {
            pdfDocument.Info.Title = metadataItem.ActualValue;
        }
        else if (metadataItem.Filter == MetadataFilters.Author)
        {
            pdfDocument.Info.Author = metadataItem.ActualValue;
        }
        else if (metadataItem.Filter == MetadataFilters.CreatedTime)
        {
            pdfDocument.Info.CreationDate = DateTime.Now;
        }
        else if (metadataItem.Filter == MetadataFilters.LastSavedTime)
        {
            pdfDocument.Info.ModDate = DateTime.Now;
        }
        else if (metadataItem.Filter == MetadataFilters.Keywords)
        {
            pdfDocument.Info.Keywords = metadataItem.ActualValue;
        }
    }




    /// <summary>
    /// Counts spaces until the remaining width is at most half a space. For example, with a space
    /// width of 3 and a text width of 10, the width drops to 7, then 4, then 1, giving three
    /// spaces. The do-while always adds at least one space, and a zero space width returns an empty
    /// string.
    /// </summary>
    private string BuildOverlayText(TextFragment fragment)
    {
        double num = fragment.TextState.Font.MeasureString(" ", fragment.TextState.FontSize);
        double num2 = fragment.TextState.Font.MeasureString(fragment.Text, fragment.TextState.FontSize);
        if (num > 0.0)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            do
            {
                stringBuilder.Append(' ');
                num2 -= num;
            }
            while (num2 > 0.5 * num);
            return stringBuilder.ToString();
        }
        return string.Empty;
    }




    public MetadataFilters ParseMetadataFilter(string metadataName)
    {
        return MetadataFilterMap.GetMetadataFilter(metadataName);
    }



    /// <summary>
    /// Rejects anything the Word format check accepts. The stream is rewound because the Word check
    /// may have moved its position before the PDF header check reads it.
    /// </summary>
    public override bool PerformBinaryCheck(Stream source)
    {
        if (!new WordDocumentFormat().PerformBinaryCheck(source))
        {
            source.Seek(0L, SeekOrigin.Begin);
            return new PdfFileInfo(source).IsPdfFile;
        }
        return false;
    }



    /// <summary>
    /// Replaces regex matches in the Contents of each annotation that has non-empty contents and
    /// passes the filters, with quotas taken from the shared context.
    /// </summary>
    public RedactionResult RedactAnnotation(Regex regex, ReplacementOptions options)
    {
        RedactionContext context = new RedactionContext();
        try
        {
            foreach (Page page in pdfDocument.Pages)
            {
                foreach (DraneZo.Annotations.Annotation item in this.GetAnnotations(page))
                {
                    if (!string.IsNullOrEmpty(item.Contents) && this.MatchesFilters(item, options))
                    {
                        ConversionState state = this.RunRegexRedaction(item.Contents, regex, options.Replacement, context.GetRules(), RedactionType.Annotation);
                        item.Contents = state.GetLabel();
                        context.SetUserRejected(state.GetEnabled());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            return RedactionResult.Failed(ex.ToString());
        }
        return context.BuildRedactionResult();
    }



    public RedactionResult RedactAnnotation(Regex regex, string replacement)
    {
        return RedactAnnotation(regex, new ReplacementOptions(replacement));
    }



    /// <summary>
    /// Deletes every annotation whose Contents match the regex, treating null contents as empty
    /// text, so a pattern that matches an empty string also removes annotations that have no
    /// contents.
    /// </summary>
    public RedactionResult DeleteAnnotations(Regex regex)
    {
        RedactionContext context = new RedactionContext();
        try
        {
            foreach (Page page in pdfDocument.Pages)
            {
                // Iterates over a copied list, so deleting from page.Annotations does not change
                // the sequence being enumerated.
                foreach (DraneZo.Annotations.Annotation item in this.GetAnnotations(page))
                {
                    if (regex.IsMatch((item.Contents == null) ? string.Empty : item.Contents))
                    {
                        this.DeleteAnnotation(context, item, page);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            return RedactionResult.Failed(ex.ToString());
        }
        return context.BuildRedactionResult();
    }



    /// <summary>
    /// Page sizes are rounded up to whole units; for example, a width of 595.3 is reported as 596.
    /// </summary>
    public IDocumentInfo GetDocumentInfo()
    {
        DocumentInfoBuilder documentInfo = new DocumentInfoBuilder();
        documentInfo.SetFileType(GalnoRas.Redaction.FileType.PDF);
        documentInfo.SetSize(this.GetInputLength());
        for (int i = 1; i <= pdfDocument.Pages.Count; i++)
        {
            Page page = pdfDocument.Pages[i];
            GalnoRas.Redaction.PageInfo pageInfo = new GalnoRas.Redaction.PageInfo();
            pageInfo.PageNumber = i;
            pageInfo.Height = (int)Math.Ceiling(page.PageInfo.Height);
            pageInfo.Width = (int)Math.Ceiling(page.PageInfo.Width);
            documentInfo.Pages.Add(pageInfo);
        }
        return documentInfo;
    }



    public void GeneratePreview(PreviewOptions options)
    {
        PreviewGenerator generator = new PreviewGenerator(options, pdfDocument);
        generator.Generate();
    }



    /// <summary>
    /// Consumes the Annotation quota before asking for acceptance; when the quota is exhausted,
    /// nothing is deleted or flagged.
    /// </summary>
    private void DeleteAnnotation(RedactionContext result, DraneZo.Annotations.Annotation annotation, Page page)
    {
        if (result.GetRules().TryConsume(LicenseLevel2.Annotation))
        {
            bool flag = this.IsRedactionAccepted(new RedactionDescription(RedactionType.Annotation, RedactionActionType.Deletion, annotation.Contents));
            if (flag)
            {
                page.Annotations.Delete(annotation);
            }
            result.SetUserRejected(!flag);
        }
    }



    private System.Collections.Generic.List<DraneZo.Annotations.Annotation> GetAnnotations(Page page)
    {
        System.Collections.Generic.List<DraneZo.Annotations.Annotation> list = new System.Collections.Generic.List<DraneZo.Annotations.Annotation>();
        foreach (DraneZo.Annotations.Annotation annotation in page.Annotations)
        {
            list.Add(annotation);
        }
        return list;
    }




    /// <summary>
    /// A PageIndex of N removes the first N pages, each time deleting page 1 as the rest shift
    /// down. PageCount then drops pages from the end. For example, with 10 pages, a PageIndex of 2
    /// and a PageCount of 3, two pages are removed from the front and five from the end, leaving 3.
    /// </summary>
    private static void TrimPages(Document document, RasterizationOptions options)
    {
        if (options.IsPageIndexDirty() && options.PageIndex >= 1)
        {
            for (int i = options.PageIndex; i > 0; i--)
            {
                document.Pages.Delete(1);
            }
        }
        if (options.IsPageCountDirty())
        {
            while (document.Pages.Count > options.PageCount)
            {
                document.Pages.Delete(document.Pages.Count);
            }
        }
    }




    /// <summary>
    /// Trims pages and then saves as-is for Auto. Any other compliance level converts to PDF/A-1A,
    /// deleting elements that cannot be converted and masking transparency, adds the pdfaid
    /// identification entries to the XMP metadata, and saves only if validation passes; otherwise
    /// it throws.
    /// </summary>
    internal static void SaveWithCompliance(Document document, Stream destination, RasterizationOptions options)
    {
        TrimPages(document, options);
        if (options.Compliance == PdfComplianceLevel.Auto)
        {
            document.Save(destination, SaveFormat.Pdf);
            return;
        }
        PdfFormatConversionOptions format = new PdfFormatConversionOptions(new MemoryStream(), PdfFormat.PDF_A_1A, ConvertErrorAction.Delete);
        format.TransparencyAction = ConvertTransparencyAction.Mask;
        if (!document.Convert(format))
        {
            throw new InvalidOperationException("Failed to convert document to PDF-A1A.");
        }
        document.Metadata.RegisterNamespaceUri("pdfaid", "http://www.aiim.org/pdfa/ns/id/");
        document.Metadata.Add("pdfaid:part", "1");
        document.Metadata.Add("pdfaid:conformance", "A");
        MemoryStream memoryStream = new MemoryStream();
        if (document.Validate(memoryStream, PdfFormat.PDF_A_1A))
        {
            document.Save(destination, SaveFormat.Pdf);
            return;
        }
        throw new InvalidOperationException("Failed to convert document to PDF-A1A.");
    }



    /// <summary>
    /// Wraps each image placement that passes the filters in an image redactor already marked as
    /// redacted, in placement order.
    /// </summary>
    public IImageFormatInstance[] LoadImages(RedactionFilter[] filters)
    {
        ImagePlacementAbsorber imagePlacementAbsorber = new ImagePlacementAbsorber();
        imagePlacementAbsorber.Visit(pdfDocument);
        System.Collections.Generic.List<IImageFormatInstance> list = new System.Collections.Generic.List<IImageFormatInstance>();
        for (int i = 1; i <= imagePlacementAbsorber.ImagePlacements.Count; i++)
        {
            ImagePlacement imagePlacement = imagePlacementAbsorber.ImagePlacements[i];
            if (this.MatchesFilters(imagePlacement, ReplacementOptions.CreateWithFilters(filters)))
            {
                EmbeddedImageRedactor imageRedactor = new EmbeddedImageRedactor(new ImagePlacementHolder(imagePlacement));
                imageRedactor.SetRedacted(true);
                list.Add(imageRedactor);
            }
        }
        return list.ToArray();
    }



    public IImageFormatInstance[] ImageFormats()
    {
        return LoadImages(null);
    }




    /// <summary>
    /// The converted rectangle's Y is the top edge in bottom-up page coordinates; subtracting it
    /// from the page height gives the distance from the top of the page. For a page 792 high and a
    /// placement with LLY 20 and height 30, Y becomes 792 - 50 = 742.
    /// </summary>
    internal static System.Drawing.Rectangle GetPlacementRectangle(ImagePlacement placement)
    {
        DraneZo.Rectangle rect = placement.Page.Rect;
        System.Drawing.Rectangle result = ToDrawingRectangle(placement.Rectangle);
        if (rect != null)
        {
            result.Y = (int)rect.Height - result.Y;
        }
        return result;
    }




    /// <summary>
    /// Same flip as GetPlacementRectangle, against a given page rectangle; when pageRectangle is
    /// null, the bottom-up Y is kept.
    /// </summary>
    internal static System.Drawing.Rectangle ToPageAdjustedRectangle(DraneZo.Rectangle rectangle, DraneZo.Rectangle pageRectangle)
    {
        System.Drawing.Rectangle result = ToDrawingRectangle(rectangle);
        if (pageRectangle != null)
        {
            result.Y = (int)pageRectangle.Height - result.Y;
        }
        return result;
    }



    /// <summary>
    /// A null placement or image gives 0 for the missing dimension instead of throwing.
    /// </summary>
    internal static System.Drawing.Size GetImageSize(ImagePlacement placement)
    {
        int? width = placement?.Image?.Width;
        int? height = placement?.Image?.Height;
        return new System.Drawing.Size(width.GetValueOrDefault(), height.GetValueOrDefault());
    }


    /// <summary>
    /// Truncates each coordinate to an integer and sets Y to LLY + Height, which is the top edge. A
    /// null rectangle gives an empty rectangle at the origin.
    /// </summary>
    internal static System.Drawing.Rectangle ToDrawingRectangle(DraneZo.Rectangle rectangle)
    {
        System.Drawing.Rectangle result = new System.Drawing.Rectangle(0, 0, 0, 0);
        if (rectangle != null)
        {
            result = new System.Drawing.Rectangle((int)rectangle.LLX, (int)rectangle.LLY + (int)rectangle.Height, (int)rectangle.Width, (int)rectangle.Height);
        }
        return result;
    }
}
