/*
 * Loads a word-processing document through ZenbeMex and exposes redaction operations on it: regex
 * text replacement, metadata listing and editing, comment redaction and deletion, page removal,
 * image discovery, rasterization through an intermediate PDF, and page info. Load must succeed
 * first, since every other instance member works on the document field it sets, and RemovePages
 * may swap that field for a merged copy. The redaction methods turn exceptions into a Failed
 * RedactionResult carrying the exception text, and IsRedactionAccepted decides which comments and
 * pages actually go.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Loading;
using ZenbeMex.Properties;
using ZenbeMex.Replacing;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;

internal sealed class WordDocumentFormat : DocumentFormatInstance, ITextualFormatInstance, IRasterizableDocument, IMetadataAccess, IAnnotatedDocument, IImageFormatProvider, IPreviewable, IPaginatedDocument
{
    /// <summary>
    /// Set by Load and replaced by RemovePages; every instance operation reads it.
    /// </summary>
    private Document _document;

    public override void Load(Stream document)
    {
        try
        {
            LoadOptions options = new LoadOptions();
            // The password is applied only when one is set; a null or empty Password loads without
            // one.
            if (!string.IsNullOrEmpty(Password)) options.Password = Password;
            this._document = DocumentLoader4.LoadFromStreamWithOptions(document, options);
            // Access is marked granted and usage is metered only after the load succeeds. Metering
            // reads the input stream's length, so the stream must support Length.
            SetAccessGranted(true);

            Metered.ReportProcessedBytes(document.Length);
            ReportMeteredUsage(document.Length);
        }
        catch (ZenbeMex.IncorrectPasswordException)
        {
            // Access is marked denied first. The failure then becomes PasswordRequiredException
            // when no password was given, and IncorrectPasswordException when one was.
            SetAccessGranted(false);
            if (string.IsNullOrEmpty(Password)) throw new GalnoRas.Redaction.Exceptions.PasswordRequiredException();
            throw new GalnoRas.Redaction.Exceptions.IncorrectPasswordException();
        }
    }

    public RedactionResult ReplaceText(Regex regex, ReplacementOptions options)
    {
        // The pattern is rebuilt from the caller's regex, and the same pattern drives both the
        // library search and the callback. The callback receives each match, and its run state
        // yields the result returned at the end.
        string pattern = RegexPatternInfo.BuildPattern(regex, false);
        var callback = new RedactionReplacingCallback(new Regex(pattern), options, this);
        try
        {
            var replaceOptions = new FindReplaceOptions();
            replaceOptions.Direction = FindReplaceDirection.Forward;
            replaceOptions.MatchCase = false;
            replaceOptions.ReplacingCallback = callback;
            replaceOptions.UseLegacyOrder = true;
            // A null Replacement is passed as an empty string.
            this._document.Range.Replace(new Regex(pattern), options.Replacement ?? string.Empty, replaceOptions);
        }
        catch (Exception exception)
        {
            return RedactionResult.Failed(exception.ToString());
        }
        return callback.GetRunState().BuildRedactionResult();
    }

    public override void Save(Stream document)
    {
        // Saves in the format derived from the document's original load format rather than a fixed
        // one.
        this._document.Save(document, FileFormatUtil.LoadFormatToSaveFormat(this._document.OriginalLoadFormat));
        Metered.ReportProcessedBytes(document.Length);
    }

    public void Rasterize(Stream output)
    {
        Rasterize(output, new RasterizationOptions());
    }

    public void Rasterize(Stream output, RasterizationOptions options)
    {
        WriteRasterized(this._document, output, options);
    }

    /// <summary>
    /// Saves as PDF into memory and rewinds that stream to its start, because Save leaves the
    /// position at the end and the redactor must read from the beginning. Metering then reads
    /// output.Length, so output must support Length.
    /// </summary>
    internal static void WriteRasterized(Document document, Stream output, RasterizationOptions options)
    {
        using (var pdfStream = new MemoryStream())
        {
            document.Save(pdfStream, SaveFormat.Pdf);
            pdfStream.Seek(0, SeekOrigin.Begin);
            PdfRedactor.RedactStreamToRaster(pdfStream, output, options);
            Metered.ReportProcessedBytes(output.Length);
        }
    }

    public MetadataCollection GetMetadata()
    {
        var metadata = new MetadataCollection();
        var filterNames = new List<string>(Enum.GetNames(typeof(MetadataFilters)));
        // Built-in properties with these statistics names are skipped. The filter of each listed
        // property is the MetadataFilters member whose name equals the property name exactly, and
        // None for any other name.
        var statistics = new List<string>(new[] { "Characters", "CharactersWithSpaces", "Lines", "Pages", "Paragraphs", "Words", "HeadingPairs", "TitlesOfParts" });

        foreach (DocumentProperty property in this._document.BuiltInDocumentProperties)
        {
            if (statistics.Contains(property.Name)) continue;

            var item = new MetadataItem();
            item.OriginalName = property.Name;
            item.IsCustom = false;
            item.Values = new List<string>(new[] { property.ToString() });
            item.Filter = filterNames.Contains(property.Name) ? (MetadataFilters)Enum.Parse(typeof(MetadataFilters), property.Name) : MetadataFilters.None;
            metadata.Add(item.DictionaryKey, item);
        }

        // Custom properties are all listed, statistics names included, and IsCustom is set so that
        // ChangeMetadata looks them up in the custom collection.
        foreach (DocumentProperty property in this._document.CustomDocumentProperties)
        {
            var item = new MetadataItem();
            item.OriginalName = property.Name;
            item.IsCustom = true;
            item.Values = new List<string>(new[] { property.ToString() });
            item.Filter = filterNames.Contains(property.Name) ? (MetadataFilters)Enum.Parse(typeof(MetadataFilters), property.Name) : MetadataFilters.None;
            metadata.Add(item.DictionaryKey, item);
        }

        return metadata;
    }

    public RedactionResult ChangeMetadata(MetadataItem item)
    {
        try
        {
            // Looks up the property by its original name in the collection chosen by IsCustom,
            // then converts the new string to the property's own type. Any exception, such as a
            // parse failure, becomes a Failed result.
            DocumentProperty property = item.IsCustom
                ? this._document.CustomDocumentProperties[item.OriginalName]
                : this._document.BuiltInDocumentProperties[item.OriginalName];
            property.Value = ConvertValue(property.Type, item.ActualValue);
        }
        catch (Exception exception)
        {
            return RedactionResult.Failed(exception.ToString());
        }
        return RedactionResult.Successful();
    }

    public override bool PerformBinaryCheck(Stream document)
    {
        // Anything SelneNo can open is left to the image handlers.
        if (SelneNo.Image.CanLoad(document)) return false;

        // CanLoad may have moved the stream position, so format detection restarts from the
        // beginning.
        document.Seek(0, SeekOrigin.Begin);
        FileFormatInfo info = FileFormatUtil.DetectFileFormat(document);
        // Only a detected format other than Unknown, Text, Pdf, Html or Markdown is claimed by
        // this handler.
        if (info.LoadFormat == LoadFormat.Unknown) return false;
        if (info.LoadFormat == LoadFormat.Text || info.LoadFormat == LoadFormat.Pdf || info.LoadFormat == LoadFormat.Html) return false;
        return info.LoadFormat != LoadFormat.Markdown;
    }

    /// <summary>
    /// A null or empty value yields a per-type default: false, DateTime.MinValue, NaN or 0. Any
    /// other value is parsed, so "yes" for a Boolean throws a FormatException, which ChangeMetadata
    /// reports as Failed. All other property types keep the string unchanged.
    /// </summary>
    private object ConvertValue(PropertyType type, string value)
    {
        switch (type)
        {
            case PropertyType.Boolean:
                return bool.Parse(string.IsNullOrEmpty(value) ? "false" : value);
            case PropertyType.DateTime:
                return string.IsNullOrEmpty(value) ? DateTime.MinValue : DateTime.Parse(value);
            case PropertyType.Double:
                return string.IsNullOrEmpty(value) ? double.NaN : double.Parse(value);
            case PropertyType.Number:
                return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
            default:
                return value;
        }
    }

    public RedactionResult RedactAnnotation(Regex regex, string replacement)
    {
        var context = new RedactionContext();
        try
        {
            // Each comment with non-empty text is run through the shared regex redaction under the
            // context's rules, and its text is overwritten with the resulting label.
            Node[] comments = this._document.GetChildNodes(NodeType.Comment, true).ToArray();
            for (int i = 0; i < comments.Length; i++)
            {
                var comment = comments[i] as Comment;
                string text = comment.GetText();
                if (!string.IsNullOrEmpty(text))
                {
                    ConversionState state = RunRegexRedaction(text, regex, replacement, context.GetRules(), RedactionType.Annotation);
                    comment.SetText(state.GetLabel());
                    context.SetUserRejected(state.GetEnabled());
                }
            }
        }
        catch (Exception exception)
        {
            return RedactionResult.Failed(exception.ToString());
        }
        return context.BuildRedactionResult();
    }

    public RedactionResult DeleteAnnotations(Regex regex)
    {
        var context = new RedactionContext();
        try
        {
            // The comments are copied into an array first, so removing one inside the loop does
            // not alter the sequence being walked.
            Node[] comments = this._document.GetChildNodes(NodeType.Comment, true).ToArray();
            for (int i = 0; i < comments.Length; i++)
            {
                var comment = comments[i] as Comment;
                string text = comment.GetText();
                // A comment is deleted only when its text is non-empty, it matches the regex, the
                // rules allow annotation redaction and IsRedactionAccepted approves. A refusal is
                // recorded on the context.
                if (!string.IsNullOrEmpty(text) && regex.IsMatch(text) && context.GetRules().IsAllowed(LicenseLevel2.Annotation))
                {
                    bool accepted = IsRedactionAccepted(new RedactionDescription(RedactionType.Annotation, RedactionActionType.Deletion, text));
                    if (accepted) comment.Remove();
                    context.SetUserRejected(!accepted);
                }
            }
        }
        catch (Exception exception)
        {
            return RedactionResult.Failed(exception.ToString());
        }
        return context.BuildRedactionResult();
    }

    public IDocumentInfo GetDocumentInfo()
    {
        return BuildDocumentInfo(this._document, GetInputLength());
    }

    /// <summary>
    /// Page numbers are 1-based. Each page's height and width are divided by 0.75 and rounded up,
    /// so 612 by 792 gives 816 by 1056, and 595.3 gives 793.7, which rounds to 794.
    /// </summary>
    internal static DocumentInfoBuilder BuildDocumentInfo(Document document, long size)
    {
        var info = new DocumentInfoBuilder();
        info.SetFileType(ToFileType(document.OriginalLoadFormat));
        info.SetSize(size);
        for (int i = 0; i < document.PageCount; i++)
        {
            var page = document.GetPageInfo(i);
            var pageInfo = new PageInfo();
            pageInfo.PageNumber = i + 1;
            pageInfo.Height = (int)Math.Ceiling(page.HeightInPoints / 0.75f);
            pageInfo.Width = (int)Math.Ceiling(page.WidthInPoints / 0.75f);
            info.Pages.Add(pageInfo);
        }
        return info;
    }

    internal static FileType ToFileType(LoadFormat format)
    {
        // DocPreWord60 maps to DOC and WordML to DOCX. Any format not listed here, such as Html or
        // Pdf, becomes Unknown.
        switch (format)
        {
            case LoadFormat.Doc:
            case LoadFormat.DocPreWord60:
                return FileType.DOC;
            case LoadFormat.Dot:
                return FileType.DOT;
            case LoadFormat.Docx:
            case LoadFormat.WordML:
                return FileType.DOCX;
            case LoadFormat.Docm:
                return FileType.DOCM;
            case LoadFormat.Dotx:
                return FileType.DOTX;
            case LoadFormat.Dotm:
                return FileType.DOTM;
            case LoadFormat.Rtf:
                return FileType.RTF;
            case LoadFormat.Odt:
                return FileType.ODT;
            case LoadFormat.Ott:
                return FileType.OTT;
            case LoadFormat.Text:
                return FileType.TXT;
            default:
                return FileType.Unknown;
        }
    }

    public void GeneratePreview(PreviewOptions options)
    {
        var previewer = new WordPagePreviewer(options, this._document);
        previewer.RenderAllPages();
    }

    /// <summary>
    /// Collects every image shape that has image data, recording the index of the page where it
    /// starts. A shape whose image data or page lookup throws is left out, and the scan continues.
    /// </summary>
    public IImageFormatInstance[] ImageFormats()
    {
        var images = new List<IImageFormatInstance>();
        NodeCollection shapes = this._document.GetChildNodes(NodeType.Shape, true);
        var collector = new LayoutCollector(this._document);
        foreach (Node node in shapes)
        {
            var shape = node as Shape;
            if (shape != null && shape.ShapeType == ShapeType.Image)
            {
                try
                {
                    if (shape.ImageData.HasImage)
                    {
                        var wrapper = new ShapeImageWrapper(shape);
                        wrapper.SetFrame(collector.GetStartPageIndex(node));
                        images.Add(new EmbeddedImageRedactor(wrapper));
                    }
                }
                catch
                {
                }
            }
        }
        return images.ToArray();
    }

    public IImageFormatInstance[] FilterImages(RedactionFilter[] filters)
    {
        IImageFormatInstance[] images = ImageFormats();
        // With no filters, every discovered image is returned. Otherwise an image is kept only if
        // it is a redaction target whose Redact call, given the page count and the filters,
        // returns true; it is then marked as redacted.
        if (filters == null || filters.Length == 0) return images;

        var result = new List<IImageFormatInstance>();
        for (int i = 0; i < images.Length; i++)
        {
            var target = images[i] as IRedactionTarget;
            if (target != null && target.Redact(this._document.PageCount, ReplacementOptions.CreateWithFilters(filters)))
            {
                target.SetRedacted(true);
                result.Add(images[i]);
            }
        }
        return result.ToArray();
    }

    public RedactionResult RemovePages(PageSeekOrigin origin, int index, int count)
    {
        var context = new RedactionContext();
        try
        {
            // From End, the index counts back from the last page. With 10 pages, index 0 and count
            // 2, start is 8, so the 9th and 10th pages are removed.
            int start = index;
            if (origin == PageSeekOrigin.End) start = this._document.PageCount - index - count;

            var parts = new List<Document>();
            // The range must lie inside the document and cover at least one page. Start 0 with
            // count 0, or start 8 with count 3 in a 10-page document, is skipped.
            if (start >= 0 && start + count > 0 && start + count <= this._document.PageCount)
            {
                // The new document is built from extracted pieces using 0-based page indexes. For
                // 10 pages with start 2 and count 3, it keeps pages 0–1, then each of pages 2–4
                // only if its deletion is rejected, then the 5 pages from index 5.
                if (start > 0) parts.Add(this._document.ExtractPages(0, start));

                for (int i = 0; i < count; i++)
                {
                    if (context.GetRules().IsAllowed(LicenseLevel2.DocumentText))
                    {
                        bool accepted = IsRedactionAccepted(new RedactionDescription(RedactionType.Page, RedactionActionType.Deletion, string.Format("Page {0}", start + i + 1)));
                        if (!accepted) parts.Add(this._document.ExtractPages(start + i, 1));
                        context.SetUserRejected(!accepted);
                    }
                }

                int remaining = this._document.PageCount - (start + count);
                if (remaining > 0) parts.Add(this._document.ExtractPages(start + count, remaining));

                // The merged copy replaces the loaded document, so later calls see the reduced set
                // of pages.
                this._document = MergeDocuments(parts);
            }
            else
            {
                return RedactionResult.Skipped("Invalid page range");
            }
        }
        catch (Exception exception)
        {
            return RedactionResult.Failed(exception.ToString());
        }
        return context.BuildRedactionResult();
    }

    private Document MergeDocuments(List<Document> parts)
    {
        // When no pieces remain, the current document is emptied in place and returned. Otherwise
        // the first piece becomes the result, and each later piece is appended in order with its
        // own formatting kept.
        if (parts.Count == 0)
        {
            this._document.RemoveAllChildren();
            return this._document;
        }

        Document result = parts[0];
        for (int i = 1; i < parts.Count; i++)
            result.AppendDocument(parts[i], ImportFormatMode.KeepSourceFormatting);
        return result;
    }

    /// <summary>
    /// A null shape yields an all-zero rectangle; otherwise position and size are truncated to
    /// whole numbers.
    /// </summary>
    internal static System.Drawing.Rectangle GetShapeBounds(Shape shape)
    {
        var bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
        if (shape != null)
            bounds = new System.Drawing.Rectangle((int)shape.Left, (int)shape.Top, (int)shape.Width, (int)shape.Height);
        return bounds;
    }

    internal static System.Drawing.Size GetShapeSize(Shape shape)
    {
        // Starts from the shape's own width and height, truncated, or zero for a null shape. These
        // are replaced by the image's pixel dimensions whenever image data is present.
        int width = (int)(shape?.Width ?? 0d);
        int height = (int)(shape?.Height ?? 0d);
        if (shape != null && shape.ImageData?.HasImage == true)
        {
            width = shape.ImageData.ImageSize.WidthPixels;
            height = shape.ImageData.ImageSize.HeightPixels;
        }
        return new System.Drawing.Size(width, height);
    }
}
