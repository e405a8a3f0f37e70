/*
 * Wraps a loaded slide presentation so the redaction framework can find and rewrite text,
 * comments, metadata and images in it, then save, rasterize or preview the result. Load opens the
 * stream into the single presentation field, and every later call reads or changes that same
 * object, so Load must succeed first and Save writes whatever edits came before it. Text and
 * comment redactions each build a RedactionContext, check the caller's filters through Rules,
 * spend quota through the context's TryConsume object, and turn the context into a
 * RedactionResult, catching exceptions as failed results. Image methods wrap pictures in
 * EmbeddedImageRedactor objects, either every embedded image or, with filters, per slide from
 * backgrounds and top-level shapes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Aspose.Slides;
using Aspose.Slides.Export;
using Aspose.Slides.Util;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Exceptions;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Options;
using GalnoRas.Redaction.Redactions;

/// <summary>
/// One instance handles one presentation, and every interface member below works on the
/// presentation opened by Load.
/// </summary>
internal sealed class PresentationRedactor : DocumentFormatInstance, ITextualFormatInstance, IDisposable, IRasterizableDocument,
IMetadataAccess, IAnnotatedDocument, IImageFormatProvider, IPreviewable, IPaginatedDocument, IFixedFormatDocument
{
    /// <summary>
    /// Null until Load succeeds; Dispose releases it, and the other members use it without a null
    /// check.
    /// </summary>
    private Presentation _presentation;

    #region Implementation of IDisposable

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing,
    /// or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        // The null check lets Dispose run on an instance whose Load never opened a presentation.
        if (_presentation != null) _presentation.Dispose();
    }

    #endregion
    public override void Load(Stream documentStream)
    {
        try
        {
            // The base class gets the stream before the presentation library reads it.
            base.Load(documentStream);
            Aspose.Slides.LoadOptions loadOptions = null;
            
                // Options are always created, but a password is set only when one is given, so an
                // empty Password opens the file as unprotected.
                loadOptions = new Aspose.Slides.LoadOptions();
                if (!string.IsNullOrEmpty(Password))
                    loadOptions.Password = Password;
                
            // Any failure other than a password error propagates to the caller, and access is then
            // neither granted nor denied here.
            _presentation = PresentationLoader5.Open(documentStream, loadOptions);
            
            // Access is granted and usage reported only after the open returned; both report calls
            // read the stream's Length, so the stream must support it.
            SetAccessGranted(true);
            GalnoRas.Redaction.Metered.ReportProcessedBytes(documentStream.Length);
            ReportMeteredUsage(documentStream.Length);
        }
        catch (Aspose.Slides.InvalidPasswordException)
        {
            // Access is denied before throwing, and the exception type tells callers whether no
            // password was given or the given one did not open the file.
            SetAccessGranted(false);
            if (string.IsNullOrEmpty(Password))
                throw new PasswordRequiredException();
            throw new IncorrectPasswordException();
        }
    }

    public RedactionResult ReplaceText(Regex pattern, ReplacementOptions replacement)
    {
        // Collects quota use and user decisions for the whole call and becomes the returned result
        // at the end.
        var resultStatus = new RedactionContext();
        try
        {
            var textFrames = SlideUtil.GetAllTextFrames(_presentation, true);
            for (int i = 0; i < textFrames.Length; i++)
            {
                foreach (IParagraph par in textFrames[i].Paragraphs)
                {
                    // A paragraph whose Slide is not an ISlide is passed to the filters with slide
                    // number 0.
                    var slide = par.Slide as ISlide;
                    var slideNumber = slide?.SlideNumber ?? 0;
                    // A paragraph is touched only if it has text, the pattern matches somewhere in
                    // its full text and every filter accepts it; an ActionType other than the two
                    // handled below leaves it unchanged.
                    if (!string.IsNullOrEmpty(par.Text) && pattern.IsMatch(par.Text) && Rules(par, slideNumber, replacement))
                    {
                        if (replacement.ActionType == ReplacementType.ReplaceText)
                        {
                            // Replacement runs over the paragraph's full text, and the resulting
                            // label becomes the paragraph's new text.
                            var status = RunRegexRedaction(par.Text, pattern, replacement.Replacement,
                                resultStatus.GetRules(), RedactionType.Text);
                            par.Text = status.GetLabel();
                            resultStatus.SetUserRejected(status.GetEnabled());
                        }
                        else if (replacement.ActionType == ReplacementType.DrawBox)
                        {
                            // Box mode rebuilds the paragraph from the list returned by
                            // ReplacementWithBox, so clearing and re-adding keeps the original
                            // order with matched pieces split out.
                            var status = ReplacementWithBox(par, pattern, replacement, resultStatus.GetRules());
                            resultStatus.SetUserRejected(status.IsDirty());
                            par.Portions.Clear();
                            for (int p = 0; p < status.GetPortions().Count; p++)
                            {
                                par.Portions.Add(status.GetPortions()[p]);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Edits made before the exception stay in the presentation; only the returned result
            // reports the failure.
            return RedactionResult.Failed(e.ToString());
        }
        
        return resultStatus.BuildRedactionResult();
    }

    /// <summary>
    /// Draw a box
    /// </summary>
    private PortionState ReplacementWithBox(IParagraph par, Regex pattern,
        ReplacementOptions replacementOptions, TrialLimiter currentResult)
    {
        // Gathers the replacement portions in order, together with a flag that is set when any
        // redaction is rejected.
        var result = new PortionState();
        foreach (IPortion portion in par.Portions)
        {
            // Each portion is tested on its own, so a match that exists only across two portions
            // leaves both copied through unchanged.
            if (pattern.IsMatch(portion.Text))
            {
                // When the quota object refuses, the portion falls through to the unchanged copy
                // at the end of the loop.
                if (currentResult.TryConsume(LicenseLevel2.DocumentText))
                {
                    // The effective formatting is turned into a Font and handed to the factory
                    // with the portion text, the pattern and the quota object.
                    var font = GetFont(portion.PortionFormat.GetEffective());
                    var partOfText =
                        PortionRedactionFactory.Create(portion.Text, font, pattern, currentResult,
                            LicenseLevel2.DocumentText);
                    // Apply asks IsRedactionAccepted; once one portion is rejected the flag stays
                    // set, because it is written only while still clear.
                    var redactionIsAccepted = partOfText.Apply(IsRedactionAccepted, RedactionType.Text);
                    if (!result.IsDirty())
                        result.SetDirty(!redactionIsAccepted);
                    var textForDraw = partOfText.GetParts();
                    for (int i = 0; i < textForDraw.Length; i++)
                    {
                        // Each piece copies the original portion's formatting, so only its text
                        // and, for replaced pieces, the fill differ; a portion split into three
                        // pieces with the middle one replaced yields three portions, the middle
                        // one filled solid in BoxColor.
                        var newPortion = new Portion(portion as Portion);
                        newPortion.Text = textForDraw[i];
                        if (partOfText.IsReplaced(i))
                        {
                            newPortion.PortionFormat.FillFormat.FillType = FillType.Solid;
                            newPortion.PortionFormat.FillFormat.SolidFillColor.Color = replacementOptions.BoxColor;
                        }

                        result.GetPortions().Add(newPortion);
                    }

                    // Skips the fallback add below so the original portion is not kept next to its
                    // pieces.
                    continue;
                }
            }

            // Non-matching portions, and matching ones refused by the quota, are kept as they are.
            result.GetPortions().Add(portion as Portion);
        }

        return result;
    }


    private Font GetFont(IPortionFormatEffectiveData effectiveData)
    {
        // Only one style survives, checked in the order italic, bold, underline, strikeout; a bold
        // italic run yields Italic, and underline or strikeout count only when set to something
        // other than None or NotDefined.
        FontStyle font = FontStyle.Regular;
        if (effectiveData.FontItalic)
        {
            font = FontStyle.Italic;
        }
        else if (effectiveData.FontBold)
        {
            font = FontStyle.Bold;
        }
        else if (effectiveData.FontUnderline != TextUnderlineType.None &&
                 effectiveData.FontUnderline != TextUnderlineType.NotDefined)
        {
            font = FontStyle.Underline;
        }
        else if (effectiveData.StrikethroughType != TextStrikethroughType.None &&
                 effectiveData.StrikethroughType != TextStrikethroughType.NotDefined)
        {
            font = FontStyle.Strikeout;
        }

        // The Latin font name and the effective font height set the family and em size.
        return new Font(effectiveData.LatinFont.FontName, effectiveData.FontHeight, font);
    }

    public override void Save(Stream documentStream)
    {
        // Output keeps the input's family: PPT and ODP are saved as themselves, every other source
        // format as PPTX.
        _presentation.Save(documentStream, GetSaveFormat());
        // Reports the stream's total Length after writing, which also counts any bytes it held
        // before.
        GalnoRas.Redaction.Metered.ReportProcessedBytes(documentStream.Length);
    }

    private SaveFormat GetSaveFormat()
    {
        switch (_presentation.SourceFormat)
        {
            case SourceFormat.Ppt:
                return SaveFormat.Ppt;
            case SourceFormat.Odp:
                return SaveFormat.Odp;
            default:
                return SaveFormat.Pptx;
        }
    }

    #region Rasterization

    public void Rasterize(Stream documentStream)
    {
        // Uses default rasterization options.
        Rasterize(documentStream, new RasterizationOptions());
    }

    public void Rasterize(Stream documentStream, RasterizationOptions options)
    {
        using (var memoryStream = new MemoryStream())
        {
            //saves presentation in Pdf format to the memory stream
            _presentation.SlideSize.Orientation = SlideOrientation.Landscape;
            // The presentation is set to landscape and saved as PDF in memory; the raster output
            // is produced by the PDF redactor from that copy.
            _presentation.Save(memoryStream, SaveFormat.Pdf);
            // Rewinds so the PDF redactor reads from the first byte written.
            memoryStream.Seek(0, SeekOrigin.Begin);
            PdfRedactor.RedactStreamToRaster(memoryStream, documentStream, options);
            GalnoRas.Redaction.Metered.ReportProcessedBytes(documentStream.Length);
        }
    }

    #endregion

    #region IDocumentInfo implementation

    public IDocumentInfo GetDocumentInfo()
    {
        DocumentInfoBuilder description = new DocumentInfoBuilder();
        description.SetFileType(ToFileType(_presentation.SourceFormat));
        description.SetFileSize(GetInputLength());
        foreach (ISlide slide in _presentation.Slides)
        {
            PageInfo page = new PageInfo();
            // Page numbers come from each slide's SlideNumber, not the loop position.
            page.PageNumber = slide.SlideNumber;
            // Every page gets the same presentation-wide slide size, rounded up; a width of 720.4
            // becomes 721.
            page.Height = (int) Math.Ceiling(_presentation.SlideSize.Size.Height);
            page.Width = (int) Math.Ceiling(_presentation.SlideSize.Size.Width);
            description.Pages.Add(page);
        }

        return description;
    }

    #endregion

    #region IPreviewable implementation

    /// <summary>
    /// Generate Preview
    /// </summary>
    /// <param name="options">Preview options</param>
    public void GeneratePreview(PreviewOptions options)
    {
        var previewOptions = options;
        // Renders every slide with the caller's options; the method itself returns nothing.
        var previewService = new SlideThumbnailRenderer(
            previewOptions,
            this._presentation);
        previewService.RenderAllPages();
    }

    internal GalnoRas.Redaction.FileType ToFileType(SourceFormat sourceFormat)
    {
        // Any source format besides the three listed maps to FileType.Unknown, while Save writes
        // such files as PPTX.
        switch (sourceFormat)
        {
            case SourceFormat.Odp:
                return GalnoRas.Redaction.FileType.ODP;
            case SourceFormat.Ppt:
                return GalnoRas.Redaction.FileType.PPT;
            case SourceFormat.Pptx:
                return GalnoRas.Redaction.FileType.PPTX;
            default:
                return GalnoRas.Redaction.FileType.Unknown;
        }
    }

    #endregion

    #region Metadata Properties Implementation

    /// <summary>
    /// Do a metadata file card
    /// </summary>
    /// <param name="name">Name Of Item</param>
    /// <param name="value">Value</param>
    /// <param name="filter">Meta data filter</param>
    /// <param name="isCustom">Is this item value a custom field flag</param>
    /// <returns>Item of Metadata</returns>
    private MetadataItem GetMetadataItem(string name, string value, MetadataFilters filter, bool isCustom)
    {
        // Each item carries exactly one value, and OriginalName is what ChangeMetadata later uses
        // to find the property to write.
        var itemInfo = new MetadataItem();
        itemInfo.OriginalName = name;
        itemInfo.IsCustom = isCustom;
        itemInfo.Filter = filter;
        itemInfo.Values = new List<string>(new[] {value});
        return itemInfo;
    }

    private MetadataCollection GetMetadataCollection()
    {
        // Every key equals the property name stored as OriginalName; SharedDoc,
        // ApplicationTemplate and PresentationFormat get MetadataFilters.None, so only the others
        // carry a specific filter.
        var metadataProperties = new MetadataCollection();
        IDocumentProperties documentProperties = _presentation.DocumentProperties;
        metadataProperties.Add("NameOfApplication", GetMetadataItem("NameOfApplication",
            documentProperties.NameOfApplication, MetadataFilters.NameOfApplication, false));
        metadataProperties.Add("Company",
            GetMetadataItem("Company", documentProperties.Company, MetadataFilters.Company, false));
        metadataProperties.Add("Manager",
            GetMetadataItem("Manager", documentProperties.Manager, MetadataFilters.Manager, false));
        // Non-string properties are stored as ToString text, so ChangeMetadata has to parse them
        // back, and that parsing uses the current culture.
        metadataProperties.Add("SharedDoc", GetMetadataItem("SharedDoc", documentProperties.SharedDoc.ToString(),
            MetadataFilters.None, false));
        metadataProperties.Add("ApplicationTemplate", GetMetadataItem("ApplicationTemplate",
            documentProperties.ApplicationTemplate, MetadataFilters.None, false));
        metadataProperties.Add("Title",
            GetMetadataItem("Title", documentProperties.Title, MetadataFilters.Title, false));
        metadataProperties.Add("Subject",
            GetMetadataItem("Subject", documentProperties.Subject, MetadataFilters.Subject, false));
        metadataProperties.Add("Author",
            GetMetadataItem("Author", documentProperties.Author, MetadataFilters.Author, false));
        metadataProperties.Add("Keywords",
            GetMetadataItem("Keywords", documentProperties.Keywords, MetadataFilters.Keywords, false));
        metadataProperties.Add("Comments",
            GetMetadataItem("Comments", documentProperties.Comments, MetadataFilters.Comments, false));
        metadataProperties.Add("Category",
            GetMetadataItem("Category", documentProperties.Category, MetadataFilters.Category, false));

        metadataProperties.Add("CreatedTime", GetMetadataItem("CreatedTime",
            documentProperties.CreatedTime.ToString(), MetadataFilters.CreatedTime, false));
        metadataProperties.Add("TotalEditingTime", GetMetadataItem("TotalEditingTime",
            documentProperties.TotalEditingTime.ToString(), MetadataFilters.TotalEditingTime, false));
        metadataProperties.Add("LastPrinted", GetMetadataItem("LastPrinted",
            documentProperties.LastPrinted.ToString(), MetadataFilters.LastPrinted, false));
        metadataProperties.Add("LastSavedBy", GetMetadataItem("LastSavedBy",
            documentProperties.LastSavedBy, MetadataFilters.LastSavedBy, false));
        metadataProperties.Add("RevisionNumber", GetMetadataItem("RevisionNumber",
            documentProperties.RevisionNumber.ToString(), MetadataFilters.RevisionNumber, false));
        metadataProperties.Add("ContentStatus", GetMetadataItem("ContentStatus",
            documentProperties.ContentStatus, MetadataFilters.ContentStatus, false));
        metadataProperties.Add("ContentType", GetMetadataItem("ContentType",
            documentProperties.ContentType, MetadataFilters.ContentType, false));
        metadataProperties.Add("HyperlinkBase", GetMetadataItem("HyperlinkBase",
            documentProperties.HyperlinkBase, MetadataFilters.HyperlinkBase, false));
        metadataProperties.Add("PresentationFormat", GetMetadataItem("PresentationFormat",
            documentProperties.PresentationFormat, MetadataFilters.None, false));

        return metadataProperties;
    }

    /// <summary>
    /// Get metadata from document
    /// </summary>
    /// <returns>metadata object</returns>
    public MetadataCollection GetMetadata()
    {
        MetadataCollection list = GetMetadataCollection();
        // Custom properties are appended after the built-in ones, marked as custom, with their
        // values turned into text by ToString.
        for (int i = 0; i < _presentation.DocumentProperties.CountOfCustomProperties; i++)
        {
            string name = _presentation.DocumentProperties.GetCustomPropertyName(i);
            MetadataItem item = GetMetadataItem(name,
                _presentation.DocumentProperties[name].ToString(), MetadataFilters.None, true);
            list.Add(item.DictionaryKey, item);
        }

        return list;
    }

    public RedactionResult ChangeMetadata(MetadataItem item)
    {
        try
        {
            // Custom properties are checked first, so a custom property sharing a built-in name is
            // the one written; it takes the first value, or an empty string when the list is
            // empty.
            if (_presentation.DocumentProperties.ContainsCustomProperty(item.OriginalName))
            {
                _presentation.DocumentProperties[item.OriginalName] =
                    item.Values.Count > 0 ? item.Values[0] : String.Empty;
            }
            else
            {
                // Otherwise the name is looked up as a public instance property of the document
                // properties object; an unknown name gives null, the next call throws, and the
                // catch turns that into a failed result.
                var propInfo = _presentation.DocumentProperties.GetType()
                    .GetProperty(item.OriginalName,
                        System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.SetProperty);
                // The current value decides the target type: for RevisionNumber holding 3, the
                // text "7" becomes the int 7, while a null current value stores ActualValue as the
                // raw string.
                var value = propInfo.GetValue(_presentation.DocumentProperties, null);
                if (value != null)
                {
                    propInfo.SetValue(_presentation.DocumentProperties,
                        ConvertStringToType(value.GetType(), item.ActualValue), null);
                }
                else
                {
                    propInfo.SetValue(_presentation.DocumentProperties, item.ActualValue, null);
                }
            }
        }
        catch (Exception e)
        {
            return RedactionResult.Failed(e.ToString());
        }

        return RedactionResult.Successful();
    }

    #endregion

    /// <summary>
    /// This is a simple way to check for binary format. Other formats will fail
    ///  </summary>
    public override bool PerformBinaryCheck(Stream documentStream)
    {
        try
        {
            // A format the library does not recognise returns false without a full open.
            if (PresentationFactory.Instance.GetPresentationInfo(documentStream).LoadFormat != LoadFormat.Unknown)
            {
                documentStream.Seek(0, SeekOrigin.Begin);
                // A full open, disposed at once, shows the file really loads; any exception on the
                // way gives false.
                PresentationLoader5.Open(documentStream).Dispose();
                return true;
            }

            return false;
        }
        catch
        {
            return false;
        }
        finally
        {
            // Runs on every path, so the caller's next read, such as Load, starts at the
            // beginning; the stream must be seekable.
            documentStream.Seek(0, SeekOrigin.Begin);
        }
    }

    private object ConvertStringToType(Type type, string value)
    {
        // Empty or null text maps to a default per type: false, DateTime.MinValue, NaN, 0 or
        // TimeSpan.MinValue; non-empty text that fails to parse throws, and ChangeMetadata reports
        // that as a failure.
        if (typeof(bool) == type)
        {
            return bool.Parse(string.IsNullOrEmpty(value) ? "false" : value);
        }
        if (typeof(DateTime) == type)
        {
            return string.IsNullOrEmpty(value) ? DateTime.MinValue : DateTime.Parse(value);
        }
        if (typeof(double) == type)
        {
            return string.IsNullOrEmpty(value) ? Double.NaN : Double.Parse(value);
        }
        if (typeof(int) == type)
        {
            return string.IsNullOrEmpty(value) ? 0 : Int32.Parse(value);
        }
        if (typeof(TimeSpan) == type)
        {
            return string.IsNullOrEmpty(value) ? TimeSpan.MinValue : TimeSpan.Parse(value);
        }

        // Any type other than the five handled above gets the string unchanged.
        return value;
    }

    public RedactionResult RedactAnnotation(Regex pattern, ReplacementOptions replacement)
    {
        var resultStatus = new RedactionContext();
        try
        {
            // Comments are reached through their authors; unlike ReplaceText there is no pattern
            // pre-check, so every comment the filters accept goes through the regex redaction.
            foreach (ICommentAuthor author in _presentation.CommentAuthors)
            {
                foreach (IComment comment in author.Comments)
                {
                    if (Rules(comment, comment.Slide.SlideNumber, replacement))
                    {
                        var status = RunRegexRedaction(comment.Text, pattern, replacement.Replacement,
                            resultStatus.GetRules(), RedactionType.Annotation);
                        comment.Text = status.GetLabel();
                        resultStatus.SetUserRejected(status.GetEnabled());
                    }
                }
            }
        }
        catch (Exception e)
        {
            return RedactionResult.Failed(e.ToString());
        }

        return resultStatus.BuildRedactionResult();
    }

    public RedactionResult RedactAnnotation(Regex pattern, string text)
    {
        // Wraps the plain replacement text in options and delegates to the filtered overload
        // above.
        return this.RedactAnnotation(pattern, new ReplacementOptions(text));
    }

    public RedactionResult DeleteAnnotations(Regex pattern)
    {
        var resultStatus = new RedactionContext();
        try
        {
            foreach (ICommentAuthor author in _presentation.CommentAuthors)
            {
                // Iterates a snapshot so removing a comment does not change the collection being
                // walked.
                foreach (IComment comment in FromGroupToList(author.Comments))
                {
                    // Quota is consumed before the user is asked, so a rejected deletion still
                    // uses one unit.
                    if (!string.IsNullOrEmpty(comment.Text) && pattern.IsMatch(comment.Text) &&
                      resultStatus.GetRules().TryConsume(LicenseLevel2.Annotation))
                    {
                        bool redactionIsAccepted = IsRedactionAccepted(new RedactionDescription(RedactionType.Annotation,
                            RedactionActionType.Deletion, comment.Text));
                        if (redactionIsAccepted)
                        {
                            author.Comments.Remove(comment);
                        }
                        resultStatus.SetUserRejected(!redactionIsAccepted);
                    }
                }
            }
        }
        catch (Exception e)
        {
            return RedactionResult.Failed(e.ToString());
        }

        return resultStatus.BuildRedactionResult();
    }

    private List<IComment> FromGroupToList(ICommentCollection comments)
    {
        // The copy keeps the collection's enumeration order.
        List<IComment> result = new List<IComment>();
        foreach (IComment comment in comments)
        {
            result.Add(comment);
        }

        return result;
    }

    private bool Rules<T>(T inform, int slideNumber, ReplacementOptions options)
    {
        // Every filter must accept the item; with an empty filter list the item always passes.
        SlideAnchor _rules = new SlideAnchor(inform, slideNumber, _presentation);
        foreach (var filter in options.Filters)
        {
            if (!_rules.IsActionApplicable(filter))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same check for SlideImageWrapper arguments; overload resolution picks this version over the
    /// generic one for that type.
    /// </summary>
    private bool Rules(SlideImageWrapper inform, int slideNumber, ReplacementOptions options)
    {
        SlideAnchor _rules = new SlideAnchor(inform, slideNumber, _presentation);
        foreach (var filter in options.Filters)
        {
            if (!_rules.IsActionApplicable(filter))
            {
                return false;
            }
        }

        return true;
    }

    public IImageFormatInstance[] ImageFormats()
    {
        // One redactor per image in the presentation's image collection, built without slide,
        // shape or filter information; an empty collection gives an empty array.
        IImageFormatInstance[] images = new IImageFormatInstance[_presentation.Images.Count];
        for (int i = 0; i < images.Length; i++)
        {
            IPPImage iPic = _presentation.Images[i];
            SlideImageWrapper pictureHolder = new SlideImageWrapper(iPic);
            images[i] = new EmbeddedImageRedactor(pictureHolder);
        }

        return images;
    }


    private IImageFormatInstance[] GetBackgroundImages(ISlide slide, RedactionFilter[] filters)
    {
        IPPImage image = null;
        // A slide's own picture background takes precedence over its layout's; the master is not
        // consulted, so at most one image is returned.
        if (slide.Background.FillFormat.FillType == FillType.Picture)
        {
            image = slide.Background.FillFormat.PictureFillFormat.Picture.Image;
        }
        else if (slide.LayoutSlide.Background.FillFormat.FillType == FillType.Picture)
        {
            image = slide.LayoutSlide.Background.FillFormat.PictureFillFormat.Picture.Image;
        }

        if (image != null && Rules(image, slide.SlideNumber, ReplacementOptions.CreateWithFilters(filters)))
        {
            SlideImageWrapper pictureHolder = new SlideImageWrapper(image);

            return new IImageFormatInstance[1] {new EmbeddedImageRedactor(pictureHolder)};
        }

        return new IImageFormatInstance[0];
    }

    private List<IImageFormatInstance> GetImagesFromSlide(ISlide slide, RedactionFilter[] filters)
    {
        var images = new List<IImageFormatInstance>();
        for (int i = 0; i < slide.Shapes.Count; i++)
        {
            IPPImage image = null;
            var shape = slide.Shapes[i];
            // Only top-level shapes are examined: AutoShapes with a picture fill and
            // PictureFrames; any other shape type, groups included, adds nothing.
            switch (shape)
            {
                //  Case of AutoShape type shape
                case AutoShape _:
                {
                    var autoShape = (AutoShape) shape;
                    if (autoShape.FillFormat.FillType == FillType.Picture)
                    {
                        image = autoShape.FillFormat.PictureFillFormat.Picture.Image;
                    }

                    break;
                }
                //  Case of Image type shape
                case PictureFrame _:
                    image = ((IPictureFrame) shape).PictureFormat.Picture.Image;
                    break;
            }

            if (image != null)
            {
                EmbeddedImageRedactor pictureHolder = new EmbeddedImageRedactor(new SlideImageWrapper(image, shape));
                // The page index is zero-based, so slide number 3 gives index 2.
                pictureHolder.SetPageIndex(slide.SlideNumber - 1);
                // Only images whose Redact call returns true are marked redacted and returned.
                if (pictureHolder.Redact(_presentation.Slides.Count, ReplacementOptions.CreateWithFilters(filters)))
                {
                    pictureHolder.SetRedacted(true);
                    images.Add(pictureHolder);
                }
            }
        }

        return images;
    }

    public IImageFormatInstance[] LoadImages(RedactionFilter[] filters)
    {
        // Null or empty filters return every embedded image once; with filters each slide adds its
        // background image first and then its shape images, so a layout background shared by
        // several slides appears once per slide.
        if (filters != null && filters.Length > 0)
        {
            List<IImageFormatInstance> allImages = new List<IImageFormatInstance>();
            for (int index = 0; index < _presentation.Slides.Count; index++)
            {
                ISlide slideRefference = _presentation.Slides[index];
                allImages.AddRange(GetBackgroundImages(slideRefference, filters));
                allImages.AddRange(GetImagesFromSlide(slideRefference, filters));
            }

            return allImages.ToArray();
        }

        return this.ImageFormats();
    }

    internal static Rectangle GetImageBounds(Aspose.Slides.IPPImage image,
        Aspose.Slides.IShape slideShape)
    {
        int x = 0;
        int y = 0;
        int width = 0;
        int height = 0;
        if (slideShape != null)
        {
            // Shape geometry takes precedence over the image's own values and is truncated to
            // whole numbers, so an X of 10.7 becomes 10; with neither shape nor image the
            // rectangle is all zeros.
            x = (int) slideShape.X;
            y = (int) slideShape.Y;
            width = (int) slideShape.Width;
            height = (int) slideShape.Height;
        }
        else if (image != null)
        {
            x = image.X;
            y = image.Y;
            width = image.Width;
            height = image.Height;
        }

        return new Rectangle(x, y, width, height);
    }

    internal static System.Drawing.Size GetImageSize(IPPImage image)
    {
        // A null image gives a size of 0 by 0.
        int width = image?.Width ?? 0;
        int height = image?.Height ?? 0;
        return new System.Drawing.Size(width, height);
    }
}
