/*
 * Converts a list of annotation models into objects on a DraneZo PDF document and edits that
 * document in place. ApplyPrimary handles the text-bound kinds: redaction, highlight, replacement,
 * strikeout, underline, squiggly and search text. ApplySecondary handles shapes, form widgets,
 * images, links, text fields, resource redaction and watermarks. For each model the code builds a
 * PageAnnotationLayout, which supplies the page index and rectangles, and calls the AddAnnotation
 * overload chosen by the model's Type. It then passes whatever that overload returned, possibly
 * null, to PdfHelper.AddReply together with the model and the layout. Some overloads add their
 * object to the page themselves, some only return it, and the distance overload also writes a
 * Message back into the model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Forms;
using DraneZo.Text;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using DrawingColor = System.Drawing.Color;
using Document = DraneZo.Document;
using ImageStamp = DraneZo.ImageStamp;
using TextAnnotation = DraneZo.Annotations.TextAnnotation;
using TextRedactionAnnotation = GalnoRas.Annotation.Models.AnnotationModels.TextRedactionAnnotation;
using WatermarkAnnotation = GalnoRas.Annotation.Models.AnnotationModels.WatermarkAnnotation;
using HighlightAnnotation = GalnoRas.Annotation.Models.AnnotationModels.HighlightAnnotation;
using UnderlineAnnotation = GalnoRas.Annotation.Models.AnnotationModels.UnderlineAnnotation;
using SquigglyAnnotation = GalnoRas.Annotation.Models.AnnotationModels.SquigglyAnnotation;
using LinkAnnotation = GalnoRas.Annotation.Models.AnnotationModels.LinkAnnotation;
using PolylineAnnotation = GalnoRas.Annotation.Models.AnnotationModels.PolylineAnnotation;
using Point = DraneZo.Point;
using Rectangle = DraneZo.Rectangle;
using Annotation = DraneZo.Annotations.Annotation;
using AnnotationType = GalnoRas.Annotation.Options.AnnotationType;
using ButtonComponent = GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf.ButtonComponent;
using CheckBoxComponent = GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf.CheckBoxComponent;
using DropdownComponent = GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf.DropdownComponent;
using MarkupAnnotation = DraneZo.Annotations.MarkupAnnotation;
using TextHorizontalAlignment = GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf.TextHorizontalAlignment;
using WidgetAnnotation = DraneZo.Annotations.WidgetAnnotation;
using Font = DraneZo.Text.Font;
using FontRepository = DraneZo.Text.FontRepository;
using TextFragmentAbsorber = DraneZo.Text.TextFragmentAbsorber;

/// <summary>
/// Applies annotations to PDF documents.
/// </summary>
internal sealed class AnnotationImporter2 : AnnotationProcessor<Document>
{
    /// <summary>
    /// Set once in the constructor and never reassigned.
    /// </summary>
    private readonly CultureInfo _cultureInfo;
    private readonly ICultureFormatter _config;

    /// <summary>
    /// Importer constructor.
    /// </summary>
    /// <param name="cultureInfo">CultureInfo instance. Represents information about a specific culture.</param>
    /// <param name="config">Culture formatter</param>
    public AnnotationImporter2(CultureInfo cultureInfo, ICultureFormatter config)
    {
        _cultureInfo = cultureInfo;
        _config = config;
    }

    /// <summary>
    /// Handles the non-text kinds. Each model is cast with "as" to the class matching its Type, so
    /// a model whose class doesn't match reaches its overload as null.
    /// </summary>
    protected override void ApplySecondary(Document pdfDoc, List<AnnotationBase> annotations, params object[] p)
    {
        // Fetched once and reused for every reply in the loop.
        var inputDocument = PdfHelper.GetInputDocumentInstance(pdfDoc);

        // Models are processed in list order, so objects are created on their pages in that same
        // order.
        foreach (AnnotationBase annotation in annotations)
        {
            // Reset for every model. A Type with no case here, or a void overload, leaves both
            // variables null, and the reply is still sent.
            MarkupAnnotation commentAnnotation = null;
        // Only the checkbox, button and dropdown cases fill this. When it is set, the reply uses
        // the widget form of AddReply instead of the markup form.
        WidgetAnnotation widgetAnnotation = null;
            //annotation page info
            PageAnnotationLayout annotationInfo = new PageAnnotationLayout(pdfDoc, annotation);

            switch (annotation.Type)
            {
                case AnnotationType.Area:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as AreaAnnotation, annotationInfo);
                    break;
                case AnnotationType.Arrow:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as ArrowAnnotation, annotationInfo);
                    break;
                case AnnotationType.Distance:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as DistanceAnnotation, annotationInfo);
                    break;
                case AnnotationType.Ellipse:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as EllipseAnnotation, annotationInfo);
                    break;
                case AnnotationType.Point:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as PointAnnotation, annotationInfo);
                    break;
                case AnnotationType.Link:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as LinkAnnotation, annotationInfo);
                    break;
                case AnnotationType.Polyline:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as PolylineAnnotation, annotationInfo);
                    break;
                case AnnotationType.Checkbox:
                    widgetAnnotation = AddAnnotation(pdfDoc, annotation as CheckBoxComponent, annotationInfo);
                    break;
                case AnnotationType.Button:
                    widgetAnnotation = AddAnnotation(pdfDoc, annotation as ButtonComponent, annotationInfo);
                    break;
                case AnnotationType.Dropdown:
                    widgetAnnotation = AddAnnotation(pdfDoc, annotation as DropdownComponent, annotationInfo);
                    break;
                case AnnotationType.Image:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as ImageAnnotation, annotationInfo);
                    break;
                // The text-field overload returns nothing, so commentAnnotation stays null for
                // this type even when a field is added to the page.
                case AnnotationType.TextField:
                    AddAnnotation(pdfDoc, annotation as TextFieldAnnotation, annotationInfo);
                    break;
                case AnnotationType.ResourcesRedaction:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as ResourcesRedactionAnnotation, annotationInfo);
                    break;
                // Watermarks are drawn on several pages inside the overload, and no object comes
                // back to attach a reply to.
                case AnnotationType.Watermark:
                    AddAnnotation(pdfDoc, annotation as WatermarkAnnotation, annotationInfo);
                    break;
            }

            // In this pass the flag is always true. It is passed only on the markup path below.
            Boolean responce = true;
            if(widgetAnnotation != null)
            {
                PdfHelper.AddReply(inputDocument, widgetAnnotation, annotation, annotationInfo);
            }
            else
            {
                // Receives null as the fourth argument and true as the flag. This differs from
                // ApplyPrimary, which computes the flag per type.
                PdfHelper.AddReply(inputDocument, commentAnnotation, annotation, null, responce, annotationInfo);
            }
        }
    }

    /// <summary>
    /// Handles the text-bound kinds. It follows the same per-model flow as ApplySecondary but has
    /// no widget path.
    /// </summary>
    protected override void ApplyPrimary(Document pdfDoc, List<AnnotationBase> annotations, params object[] p)
    {
        var inputDocument = PdfHelper.GetInputDocumentInstance(pdfDoc);

        foreach (AnnotationBase annotation in annotations)
        {
            MarkupAnnotation commentAnnotation = null;
            //annotation page info
            PageAnnotationLayout annotationInfo = new PageAnnotationLayout(pdfDoc, annotation);
            CaretAnnotation caretAnnotation = null;

            // For the replacement and search-text cases, the TextFragmentAbsorber their overloads
            // return is discarded, so commentAnnotation stays null for them.
            switch (annotation.Type)
            {
                case AnnotationType.TextRedaction:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as TextRedactionAnnotation, annotationInfo);
                    break;
                case AnnotationType.TextHighlight:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as HighlightAnnotation, annotationInfo);
                    break;
                case AnnotationType.TextReplacement:
                    AddAnnotation(pdfDoc, annotation as ReplacementAnnotation, annotationInfo);
                    break;
                case AnnotationType.TextStrikeout:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as StrikeoutAnnotation, annotationInfo);
                    break;
                case AnnotationType.TextUnderline:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as UnderlineAnnotation, annotationInfo);
                    break;
                case AnnotationType.TextSquiggly:
                    commentAnnotation = AddAnnotation(pdfDoc, annotation as SquigglyAnnotation, annotationInfo);
                    break;
                case AnnotationType.SearchText:
                    AddAnnotation(pdfDoc, annotation as SearchTextFragment, annotationInfo);
                    break;
            }

            // Defaults to true. It becomes false only for a Watermark or TextField model reaching
            // this method, and none of this switch's cases handle those types.
            Boolean responce = true;

            if (annotation.Type == AnnotationType.Watermark || annotation.Type == AnnotationType.TextField)
                responce = false;

            // Called for every model, including those whose type matched no case. In those cases
            // commentAnnotation is null.
            PdfHelper.AddReply(inputDocument, commentAnnotation, annotation, caretAnnotation, responce, annotationInfo);
        }

    }


    #region [AddAnnotation]

    /// <summary>
    /// Add an area annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="areaAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, AreaAnnotation areaAnnotation, PageAnnotationLayout annotationInfo)
    {
        // collect the drawing parameters for annotation
        ShapeStyle3 style = new ShapeStyle3();
        // Each setter copies one model property into the style. ApplyStyle then applies them all
        // to the square in one call.
        style.Left(areaAnnotation.BackgroundColor);
        style.SetOpacity(areaAnnotation.Opacity);
        style.SetPenColor(areaAnnotation.PenColor);
        style.SetPenStyle(areaAnnotation.PenStyle);
        style.SetPenWidth(areaAnnotation.PenWidth);

        // Creating square annotation object
        SquareAnnotation Area = new SquareAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], annotationInfo.GetPdfRectangle());

        // apply the drawing parameters to annotation
        AnnotationRenderer.ApplyStyle(Area, style);
        // Returned without being added to page annotations here. The caller only hands it to
        // AddReply.
        return Area;
    }

    /// <summary>
    /// Add a button annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="buttonComponent">Annotation</param>
    /// <param name="annotationInfo"></param>
    private WidgetAnnotation AddAnnotation(Document pdfDoc, ButtonComponent buttonComponent, PageAnnotationLayout annotationInfo)
    {
        // Creating button field object
        ButtonField button = new ButtonField(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], annotationInfo.GetPdfRectangle());

        // set the drawing parameters for annotation
        Int32? data = buttonComponent.ButtonColor;
        // ButtonColor, BorderColor and PenColor are all read through .Value, so a null in any of
        // them throws InvalidOperationException before the button is configured.
        DrawingColor backgroundColor = DrawingColor.FromArgb(data.Value);
        data = buttonComponent.BorderColor;
        DrawingColor borderColor = DrawingColor.FromArgb(data.Value);
        data = buttonComponent.PenColor;
        DrawingColor penColor = DrawingColor.FromArgb(data.Value);
        // Each color is rebuilt from R, G and B only, which sets alpha to 255 and drops any
        // transparency the packed ARGB value carried. Example: 0x80FF0000 becomes opaque red.
        button.Characteristics.Background = DrawingColor.FromArgb(backgroundColor.R, backgroundColor.G, backgroundColor.B);
        button.AlternateName = buttonComponent.AlternateName;
        button.PartialName = buttonComponent.PartialName;
        button.NormalCaption = buttonComponent.NormalCaption;
        button.Color = DraneZo.Color.FromArgb(penColor.R, penColor.G, penColor.B);
        button.RolloverCaption = buttonComponent.RolloverCaption;
        DraneZo.Annotations.Border borderButton = new DraneZo.Annotations.Border(button);
        // The model's numeric style is cast straight into the library enum, so its values must
        // match that enum's numbering. BorderWidth, read next, must also be non-null.
        borderButton.Style = (DraneZo.Annotations.BorderStyle)buttonComponent.Style.Value;
        data = buttonComponent.BorderWidth;
        borderButton.Width = data.Value;
        button.Border = borderButton;
        button.Characteristics.Border = DrawingColor.FromArgb(borderColor.R, borderColor.G, borderColor.B);

        return button;
    }

    /// <summary>
    /// Add a checkbox annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="checkBoxComponent">Annotation</param>
    /// <param name="annotationInfo"></param>
    private WidgetAnnotation AddAnnotation(Document pdfDoc, CheckBoxComponent checkBoxComponent, PageAnnotationLayout annotationInfo)
    {
        // collect the drawing parameters for annotation
        ShapeStyle3 style = new ShapeStyle3();
        // Only the pen color goes into the style. Fill, opacity and width are left at whatever
        // ShapeStyle3 defaults to.
        style.SetPenColor(checkBoxComponent.PenColor);

        // Creating checkbox field object
        CheckboxField checkbox = new CheckboxField(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], annotationInfo.GetPdfRectangle());

        // set type of annotation
        checkbox.Checked = checkBoxComponent.Checked;
        // Style.Value throws if the model has no style. Checked is copied as given.
        checkbox.Style = (DraneZo.Forms.BoxStyle)checkBoxComponent.Style.Value;
        // A fixed alternate name is used for every checkbox, whatever the model supplies.
        checkbox.AlternateName = "Created by GalnoRas.Annotation";

        // apply the drawing parameters to annotation
        AnnotationRenderer.ApplyStyle(checkbox, style);

        return checkbox;
    }

    /// <summary>
    /// Add a dropdown annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="dropdownComponent">Annotation</param>
    /// <param name="annotationInfo"></param>
    private WidgetAnnotation AddAnnotation(Document pdfDoc, DropdownComponent dropdownComponent, PageAnnotationLayout annotationInfo)
    {
        // collect the drawing parameters for annotation
        ShapeStyle3 style = new ShapeStyle3();
        // Pen color, style and width are gathered here and applied only after the field's options
        // and selection are set.
        style.SetPenColor(dropdownComponent.PenColor);
        style.SetPenStyle(dropdownComponent.PenStyle);
        style.SetPenWidth(dropdownComponent.PenWidth);

        // Creating combo box field object
        ComboBoxField dropdown = new ComboBoxField(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], annotationInfo.GetPdfRectangle());

        // Like the checkbox, every dropdown gets the same fixed alternate name.
        dropdown.AlternateName = "Created by GalnoRas.Annotation";
        // The placeholder becomes the field's value. Options are then added in the order the model
        // lists them.
        dropdown.Value = dropdownComponent.Placeholder;
        dropdown.TextHorizontalAlignment = DraneZo.HorizontalAlignment.Justify;
        //add dropdown options into dropdown menu
        foreach (var option in dropdownComponent.Options)
            dropdown.AddOption(option);
        //check if a selected option is given
        if (dropdownComponent.SelectedOption != null)
        {
            // Skipped when SelectedOption is null, so the field keeps the placeholder value
            // without an explicit selection.
            dropdown.Selected = dropdownComponent.SelectedOption.Value;            //set the selected option into pdf ComboBoxField also
        }

        // apply the drawing parameters to annotation
        AnnotationRenderer.ApplyStyle(dropdown, style);

        // Returned as a widget, so ApplySecondary sends its reply through the widget form of
        // AddReply.
        return dropdown;
    }

    /// <summary>
    /// Add a distance annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="distanceAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, DistanceAnnotation distanceAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Creating Line annotation object
        LineAnnotation distance = new LineAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], annotationInfo.GetPdfRectangle(),
            new Point(annotationInfo.GetLeft(), annotationInfo.GetTop()), new Point(annotationInfo.GetRight(), annotationInfo.GetBottom()));

        // set the drawing parameters for annotation        
        distance.Opacity = distanceAnnotation.Opacity ?? 0.5;
        // The line runs from the layout's (left, top) to (right, bottom), and its Height is taken
        // from the bounds height.
        var rect = annotationInfo.GetBounds();
        distance.Border = new DraneZo.Annotations.Border(distance);
        // Opacity and width fall back to 0.5 and 1 when the model leaves them null.
        distance.Border.Width = distanceAnnotation.PenWidth ?? 1;
        distance.Height = rect.Height;
        distance.Color = AnnotationRenderer.ToPdfColor(distanceAnnotation.PenColor);
        distance.InteriorColor = distance.Color;
        // A leader length of -5 and an extension of 15 control how far the measurement's leader
        // lines reach from the line.
        distance.LeaderLine = -5;
        distance.LeaderLineExtension = 15;
        distance.StartingStyle = DraneZo.Annotations.LineEnding.OpenArrow;
        distance.EndingStyle = DraneZo.Annotations.LineEnding.OpenArrow;
        // Builds the measure dictionary that turns the line's length into a labelled value. The
        // format lists must exist before their entries are set.
        distance.Measure = new DraneZo.Annotations.Measure(distance);
        // Index 1 is the only format added just above. The collection is 1-based, like the pages
        // that the watermark loop addresses from 1.
        distance.Measure.DistanceFormat = new DraneZo.Annotations.Measure.NumberFormatList(distance.Measure);
        distance.Measure.DistanceFormat.Add(new DraneZo.Annotations.Measure.NumberFormat(distance.Measure));
        // With ConvresionFactor 1, the distance is labelled in inches without further scaling.
        // Precision 100 in decimal style shows hundredths, with a comma as the fraction separator
        // and no thousands separator.
        distance.Measure.DistanceFormat[1].UnitLabel = "in";
        distance.Measure.DistanceFormat[1].FractionSeparator = ",";
        distance.Measure.DistanceFormat[1].ConvresionFactor = 1;
        distance.Measure.DistanceFormat[1].ThousandsSeparator = "";
        distance.Measure.DistanceFormat[1].Precision = 100;
        distance.Measure.DistanceFormat[1].FractionDisplayment = DraneZo.Annotations.Measure.NumberFormat.FractionStyle.Decimal;
        distance.Measure.DistanceFormat[1].ForceDenominator = false;
        distance.Measure.DistanceFormat[1].BeforeText = null;
        distance.Measure.DistanceFormat[1].AfterText = "";
        // Both properties refer to the same list object, so a later change to one format list also
        // shows through the other.
        distance.Measure.AreaFormat = distance.Measure.DistanceFormat;
        distance.Measure.ScaleRatio = "1 in = 1 in";
        distance.Measure.XYFactor = 1;
        distance.Measure.XFormat = new DraneZo.Annotations.Measure.NumberFormatList(distance.Measure);
        distance.Measure.XFormat.Add(new DraneZo.Annotations.Measure.NumberFormat(distance.Measure));
        distance.Measure.XFormat[1].UnitLabel = "in";
        // 0.0138889 is about 1/72, which maps PDF user-space units to inches. Example: a 144-unit
        // span reads as about 2 in.
        distance.Measure.XFormat[1].ConvresionFactor = 0.0138889;
        distance.Measure.XFormat[1].FractionSeparator = ",";
        distance.Measure.XFormat[1].ThousandsSeparator = "";
        distance.Measure.XFormat[1].Precision = 100;
        distance.Measure.XFormat[1].FractionDisplayment = DraneZo.Annotations.Measure.NumberFormat.FractionStyle.Decimal;
        distance.Measure.XFormat[1].ForceDenominator = false;
        distance.Measure.XFormat[1].BeforeText = null;
        distance.Measure.XFormat[1].AfterText = "";

        // set type of annotation
        distance.Subject = "Distance Measurement";
        distance.Intent = DraneZo.Annotations.LineIntent.LineDimension;

        // set line style of annotation
        AnnotationRenderer.SetBorderDash(distance, distanceAnnotation.PenStyle);

        //set the width and height as per the cordinates we have
        var distanceRect = annotationInfo.GetBounds();
        // The expression reduces to the diagonal of the bounds, sqrt(Width² + Height²), rounded by
        // Math.Round's default to-even rule. Example: Width 30 and Height 40 give 50.
        var distanceInPX = System.Math.Round(System.Math.Sqrt(System.Math.Pow(annotationInfo.GetBounds().X - (distanceRect.X + distanceRect.Width), 2) + System.Math.Pow(annotationInfo.GetBounds().Y - (distanceRect.Y + distanceRect.Height), 2)));
        // Writes into the input model, not the PDF object. For the example above, Message becomes
        // "50 px".
        distanceAnnotation.Message = string.Format("{0} {1}", distanceInPX, "px");

        //set the captions to true to display cordinates on image
        distance.ShowCaption = true;

        return distance;
    }

    /// <summary>
    /// Add an arrow annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="arrowAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, ArrowAnnotation arrowAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Creating Line annotation object
        LineAnnotation arrow = new LineAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value],
            annotationInfo.GetPdfRectangle(), new Point(annotationInfo.GetLeft(), annotationInfo.GetTop()),
             new Point(annotationInfo.GetRight(), annotationInfo.GetBottom()))
        {
            // set the drawing parameters for annotation
            Color = AnnotationRenderer.ToPdfColor(arrowAnnotation.PenColor),

            EndingStyle = DraneZo.Annotations.LineEnding.OpenArrow,
            StartingStyle = DraneZo.Annotations.LineEnding.None,

            // set type of annotation
            Intent = DraneZo.Annotations.LineIntent.LineArrow
        };

        // set the drawing parameters for annotation        
        arrow.Opacity = arrowAnnotation.Opacity ?? 0.5;
        // Width falls back to 1, and opacity, set just above, to 0.5. The arrowhead is drawn only
        // at the end point, since the start has no line ending.
        arrow.Border = new DraneZo.Annotations.Border(arrow) { Width = arrowAnnotation.PenWidth ?? 1 };
        
        // set line style of annotation
        AnnotationRenderer.SetBorderDash(arrow, arrowAnnotation.PenStyle);

        return arrow;
    }

    /// <summary>
    /// Add an ellipse annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="ellipseAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, EllipseAnnotation ellipseAnnotation, PageAnnotationLayout annotationInfo)
    {
        // collect the drawing parameters for annotation
        ShapeStyle3 style = new ShapeStyle3();
        // Built the same way as the area overload, except that the shape is a CircleAnnotation
        // filling the layout rectangle.
        style.Left(ellipseAnnotation.BackgroundColor);
        style.SetOpacity(ellipseAnnotation.Opacity);
        style.SetPenColor(ellipseAnnotation.PenColor);
        style.SetPenStyle(ellipseAnnotation.PenStyle);
        style.SetPenWidth(ellipseAnnotation.PenWidth);

        // Creating ellipse annotation object
        CircleAnnotation ellipse = new CircleAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], annotationInfo.GetPdfRectangle());

        // apply the drawing parameters to annotation
        AnnotationRenderer.ApplyStyle(ellipse, style);

        return ellipse;
    }

    /// <summary>
    /// Add an image annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="imageAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, ImageAnnotation imageAnnotation, PageAnnotationLayout annotationInfo)
    {
        // create rectangle
        double x = (double)annotationInfo.GetBounds().X;
        // Y is flipped against the page height and the box height. On an 842-point page, a box at
        // Y=100 with Height=50 gets its lower edge at 692.
        double pageHeight = pdfDoc.Pages[annotationInfo.GetPageIndex().Value].Rect.Height;
        double y = pageHeight - (double)annotationInfo.GetBounds().Height - (double)annotationInfo.GetBounds().Y;
        double width = (double)annotationInfo.GetBounds().X + (double)annotationInfo.GetBounds().Width;
        double height = pageHeight - (double)annotationInfo.GetBounds().Y;

        // The image is rendered from the model as a PDF image. Its position and size then come
        // from the layout bounds, with Y flipped as described above.
        ImageStamp imageStamp = new ImageStamp(ImageAnnotationRenderer.RenderAnnotationImage(imageAnnotation, GalnoRas.Annotation.Models.DocumentType.Pdf));
        imageStamp.XIndent = (double)annotationInfo.GetBounds().X;
        imageStamp.YIndent = pageHeight - (double)annotationInfo.GetBounds().Height - (double)annotationInfo.GetBounds().Y;
        imageStamp.Height = (double)annotationInfo.GetBounds().Height;
        imageStamp.Width = (double)annotationInfo.GetBounds().Width;
        // Background false keeps the stamp from being set as a page background.
        imageStamp.Background = false;
        // Rotation is applied only when the model gives an angle. Otherwise the stamp keeps its
        // default angle.
        if (imageAnnotation.Angle != null)
        {
            imageStamp.RotateAngle = imageAnnotation.Angle.Value;
        }
        // Opacity defaults to fully opaque when the model leaves it null.
        imageStamp.Opacity = imageAnnotation.Opacity ?? 1.0;

        // Add stamp to particular page
        pdfDoc.Pages[annotationInfo.GetPageIndex().Value].AddStamp(imageStamp);
        //Add annotation
        Page pageImage = pdfDoc.Pages[annotationInfo.GetPageIndex().Value];
        // The trailing true normalizes the corners. The four values are lower-left X, lower-left
        // Y, upper-right X and upper-right Y, so "width" and "height" above hold corner
        // coordinates. Example: on an 842-point page, X=10, Y=100, Width=40, Height=50 gives
        // (10, 692, 50, 742).
        var recBounds = new DraneZo.Rectangle(x, y, width, height, true);

        // A square covering the same corners as the stamp is what this overload returns for the
        // reply.
        SquareAnnotation ann = new SquareAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], recBounds);
        // Looked up after AddStamp. Index Count in this 1-based collection is the page's last
        // image resource, and its name is copied onto the square.
        var name = pageImage.Resources.Images[pageImage.Resources.Images.Count].Name;
        ann.Name = name;
        return ann;
    }

    /// <summary>
    /// Add a textfield annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="textAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private void AddAnnotation(Document pdfDoc, TextFieldAnnotation textAnnotation, PageAnnotationLayout annotationInfo)
    {
        // A NotSupportedException anywhere in this block silently skips the field. Other
        // exceptions still propagate to the caller.
        try
        {
            // A null or empty Text adds nothing, so the model produces no field.
            if (!String.IsNullOrEmpty(textAnnotation.Text))
            {
                Int32? FontColor = textAnnotation.FontColor;
                DrawingColor btnFontColor;

                // Null color falls back to DefaultStyles.DefaultFontColor. Otherwise the packed
                // ARGB integer is unpacked as is, alpha included.
                if (FontColor == null)
                    btnFontColor = DefaultStyles.DefaultFontColor;
                else
                    btnFontColor = DrawingColor.FromArgb(FontColor.Value);

                
                // Used when FontFamily is null. An empty string is still passed to FindFont.
                string defaultFont = "Arial";
                if (textAnnotation.FontFamily != null)
                {
                    defaultFont = textAnnotation.FontFamily;
                }
                Font font = FontRepository.FindFont(defaultFont);

                Double? fontSize = textAnnotation.FontSize;
                Double finalFontSize;

                // A null size gives 12 without conversion, while a given size passes through
                // PointsToPixels. So 12 is used as is, and a model size of 12 may end up
                // different.
                if (fontSize == null)
                    finalFontSize = 12;
                else
                    finalFontSize = AnnotationRenderer.PointsToPixels(fontSize.Value);

                // The rectangle is rebuilt from the layout's four corners with normalization on,
                // so the lower-left and upper-right corners end up ordered.
                FreeTextAnnotation textAnnot = new FreeTextAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value],
                    new Rectangle(annotationInfo.GetPdfRectangle().LLX, annotationInfo.GetPdfRectangle().LLY,
                        annotationInfo.GetPdfRectangle().URX, annotationInfo.GetPdfRectangle().URY, true),
                    new DefaultAppearance(font, finalFontSize, btnFontColor));

                AnnotationRenderer.SetBorderDash(textAnnot, textAnnotation.PenStyle);
                textAnnot.Contents = AnnotationRenderer.ReplaceNonBreakingSpaces(textAnnotation.Text);

                // Alignment is set only when the model names one, using the
                // DefaultStyles.TextAlignment lookup. Otherwise the library default stays.
                if (textAnnotation.TextHorizontalAlignment != TextHorizontalAlignment.None)
                    textAnnot.TextHorizontalAlignment = DefaultStyles.TextAlignment[textAnnotation.TextHorizontalAlignment];

                if (textAnnotation.BackgroundColor!=null)
                    textAnnot.Color = AnnotationRenderer.ToPdfColor(textAnnotation.BackgroundColor);

                // Border color falls back to the default font color. Width and opacity below fall
                // back to 1.
                textAnnot.Characteristics.Border = textAnnotation.PenColor == null? DefaultStyles.DefaultFontColor : DrawingColor.FromArgb(textAnnotation.PenColor.Value);
                textAnnot.Border.Width = textAnnotation.PenWidth??1;
                textAnnot.Opacity = textAnnotation.Opacity??1;
                AnnotationRenderer.SetAnnotationName(textAnnot, textAnnotation);
                // Added to the page here directly. Nothing is returned, so ApplySecondary passes a
                // null annotation to AddReply.
                pdfDoc.Pages[annotationInfo.GetPageIndex().Value].Annotations.Add(textAnnot);
            }
        }
        catch (NotSupportedException)
        {
        }
    }

    /// <summary>
    /// Add a watermark text annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="watermarkAnnotation">watermark annotation</param>
    /// <param name="annotationInfo"></param>
    private void AddAnnotation(Document pdfDoc, WatermarkAnnotation watermarkAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Starts from every page in the document, whatever page the layout names.
        var pageCount = pdfDoc.Pages.Count;
        // The cap applies only without a metered license and without a valid license. Example: a
        // 10-page document then gets watermarks on pages 1 to 3 only.
        if (!GalnoRas.Annotation.License.HasMeteredLicense)
        {
            if (!GalnoRas.Annotation.License.IsValidLicense && pageCount > 3)
            {
                pageCount = 3;
            }
        }
        // The loop index is 0-based, while AddWatermark receives i + 1, a 1-based page number. The
        // same layout is passed for every page.
        for (var i = 0; i < pageCount; i++)
        {
            AnnotationRenderer.AddWatermark(pdfDoc, watermarkAnnotation, i + 1, annotationInfo);
        }
    }

    /// <summary>
    /// Add a resources redaction annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="annotation">resources redaction annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, ResourcesRedactionAnnotation annotation, PageAnnotationLayout annotationInfo)
    {
        // Draws an opaque black box over the layout rectangle rather than removing page content.
        Rectangle rect = annotationInfo.GetPdfRectangle();
        SquareAnnotation black = new SquareAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], rect);
        black.Opacity = 1;
        black.Color = DraneZo.Color.Black;
        black.InteriorColor = DraneZo.Color.Black;
        // Assigning Locked replaces any other flags on the square.
        black.Flags = DraneZo.Annotations.AnnotationFlags.Locked;
        return black;
    }

    /// <summary>
    /// Add a point annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="pointAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, PointAnnotation pointAnnotation, PageAnnotationLayout annotationInfo)
    {
        // set the drawing parameters for annotation
        Rectangle rect = annotationInfo.GetPdfRectangle();
        // Placed at the layout rectangle with the comment icon. No color or text is set here.
        TextAnnotation pdfPoint = new TextAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], rect);
        pdfPoint.Icon = DraneZo.Annotations.TextIcon.Comment;
        return pdfPoint;
    }

    /// <summary>
    /// Add a polyline annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="polylineAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, PolylineAnnotation polylineAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Each SVG point keeps its X, while its Y is converted into the page's coordinate space
        // before the polyline is built.
        List<Point> polylinePath = new List<Point>();

        // extract a path from polyline points
        foreach (var point in SvgPathParser.ParsePoints(polylineAnnotation.SvgPath))
            polylinePath.Add(new Point(point.X, AnnotationRenderer.ConvertYCoordinate(pdfDoc, annotationInfo.GetPageIndex().Value, point.Y, !annotationInfo.GetPageIndex().HasValue)));

        // set the drawing parameters for annotation
        DraneZo.Annotations.PolylineAnnotation polyline = new DraneZo.Annotations.PolylineAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], annotationInfo.GetPdfRectangle(), polylinePath.ToArray());
        // A new border is created before its width is set. Width defaults to 1 and opacity to 0.5
        // when null.
        polyline.Border = new DraneZo.Annotations.Border(polyline);
        polyline.Border.Width = polylineAnnotation.PenWidth ?? 1;
        polyline.Opacity = polylineAnnotation.Opacity ?? 0.5;
        polyline.Color = AnnotationRenderer.ToPdfColor(polylineAnnotation.PenColor);
        AnnotationRenderer.SetBorderDash(polyline, polylineAnnotation.PenStyle);
        return polyline;
    }

    /// <summary>
    /// Add replacement annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="annotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private TextFragmentAbsorber AddAnnotation(global::DraneZo.Document pdfDoc, GalnoRas.Annotation.Models.AnnotationModels.ReplacementAnnotation annotation, PageAnnotationLayout annotationInfo)
    {
        // Replacement is done entirely by the renderer using the text to replace, font color, size
        // and background. The caller discards the returned absorber.
        return AnnotationRenderer.FindAndStyleText(pdfDoc, annotation, annotationInfo, annotation.TextToReplace, annotation.FontColor, annotation.FontSize, annotation.BackgroundColor);
    }


    /// <summary>
    /// Add text fragment annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="annotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private TextFragmentAbsorber AddAnnotation(global::DraneZo.Document pdfDoc, GalnoRas.Annotation.Models.AnnotationModels.SearchTextFragment annotation, PageAnnotationLayout annotationInfo)
    {
        // Search-text styling also adds the font family. As with replacement, ApplyPrimary ignores
        // the return value.
        return AnnotationRenderer.FindAndFormatText(pdfDoc, annotation, annotationInfo, annotation.Text, annotation.FontColor, annotation.FontFamily, annotation.FontSize, annotation.BackgroundColor);
    }

    /// <summary>
    /// Add a highlight annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="highlightAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, HighlightAnnotation highlightAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Each style setting is applied only when the model implements the matching property
        // interface. Otherwise the ShapeStyle3 default stays.
        var style = new ShapeStyle3();
        //add font color in annotation parameters
        if (highlightAnnotation is IFontColor fontColorProvider)
            style.Top(fontColorProvider.FontColor);
        //add opacity in annotation parameters
        if (highlightAnnotation is IOpacity opacityProvider)
            style.SetOpacity(opacityProvider.Opacity);
        //add background color in annotation parameters
        if (highlightAnnotation is IBackgroundColor backgroundColorProvider)
            style.Left(backgroundColorProvider.BackgroundColor);
        // The renderer builds the highlight markup from the layout and style and returns it for
        // the reply.
        return AnnotationRenderer.CreateHighlight(pdfDoc, highlightAnnotation, annotationInfo, style);
    }

    /// <summary>
    /// Add a text redaction annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="textRedactionAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, TextRedactionAnnotation textRedactionAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Font and background colors are optional through their interfaces, but opacity is always
        // forced to 0, whatever the model says.
        var style = new ShapeStyle3();
        //add font color in annotation parameters
        if (textRedactionAnnotation is IFontColor fontColorProvider)
            style.Top(fontColorProvider.FontColor);
        //add opacity as 0 in annotation parameters
        style.SetOpacity(0d);
        //add background color in annotation parameters
        if (textRedactionAnnotation is IBackgroundColor backgroundColorProvider)
        {
            style.Left(backgroundColorProvider.BackgroundColor);
        }

        // The redaction markup comes from the renderer. ApplyPrimary passes it to AddReply like
        // the other text markups.
        return AnnotationRenderer.CreateRedaction(pdfDoc, textRedactionAnnotation, annotationInfo, style);
    }

    /// <summary>
    /// Add a strikeout annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="strikeoutAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, StrikeoutAnnotation strikeoutAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Only font color and opacity feed the style. The model's background color, if any, isn't
        // used here.
        var style = new ShapeStyle3();
        //add font color in annotation parameters
        if (strikeoutAnnotation is IFontColor fontColorProvider)
            style.Top(fontColorProvider.FontColor);
        //add opacity in annotation parameters
        if (strikeoutAnnotation is IOpacity opacityProvider)
            style.SetOpacity(opacityProvider.Opacity);
        return AnnotationRenderer.CreateStrikeout(pdfDoc, strikeoutAnnotation, annotationInfo, style);
    }

    /// <summary>
    /// Add a link annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="linkAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, LinkAnnotation linkAnnotation, PageAnnotationLayout annotationInfo)
    {
        // An empty Url, or one that isn't a well-formed absolute URI, returns null before anything
        // is drawn, so the reply gets a null annotation.
        if (!Uri.IsWellFormedUriString(linkAnnotation.Url, UriKind.Absolute) || string.IsNullOrEmpty(linkAnnotation.Url))
            return null;

        // The quad points of the linked text give both the bounding box and the underline's
        // QuadPoints. The underline and the link share that box.
        var quadPoints = AnnotationRenderer.GetAnnotationPoints(pdfDoc, linkAnnotation, annotationInfo);
        var bounds = AnnotationRenderer.GetBoundingRectangle(quadPoints);

        var underline = new DraneZo.Annotations.UnderlineAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], bounds);
        var link = new DraneZo.Annotations.LinkAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], bounds);

        // Called before the background and foreground are changed, so the text state is captured
        // as it was before recoloring.
        AnnotationRenderer.CaptureTextState(pdfDoc, linkAnnotation, quadPoints, annotationInfo);

        //set background color
        if (linkAnnotation.BackgroundColor != null)
        {
            // Unlike the button colors, all four channels, alpha included, are kept when the
            // background is applied to the text.
            DrawingColor color = DrawingColor.FromArgb(linkAnnotation.BackgroundColor.Value);
            AnnotationRenderer.SetTextBackground(pdfDoc, DraneZo.Color.FromArgb(color.A, color.R, color.G, color.B),
                annotationInfo.GetPageIndex().Value, quadPoints);
        }

        // The linked text is always turned blue, independent of any color in the model.
        AnnotationRenderer.SetTextForeground(pdfDoc, DraneZo.Color.Blue,
                annotationInfo.GetPageIndex().Value, quadPoints);

        // Set Markup annotation properties
        underline.QuadPoints = quadPoints.ToArray();
        underline.Color = DraneZo.Color.Blue;

        // Create a URI action to open the link

        link.Action = new DraneZo.Annotations.GoToURIAction(linkAnnotation.Url);
        // A zero-width border keeps the clickable area from showing a frame.
        link.Border = new DraneZo.Annotations.Border(link) { Width = 0 };
        AnnotationRenderer.SetAnnotationName(link, linkAnnotation);

        // Only the link, which carries the URI action, is added to the page here. The underline
        // goes back to the caller as the markup for the reply.
        pdfDoc.Pages[annotationInfo.GetPageIndex().Value].Annotations.Add(link);

        // The reply is attached to the underline, not to the clickable link.
        return underline;
    }
    /// <summary>
    /// Add a squiggly annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="squigglyAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc, SquigglyAnnotation squigglyAnnotation, PageAnnotationLayout annotationInfo)
    {
        // Same style gathering as strikeout. The squiggle's own color is passed to the renderer
        // separately as SquigglyColor.
        var style = new ShapeStyle3();
        //add font color in annotation parameters
        if (squigglyAnnotation is IFontColor fontColorProvider)
            style.Top(fontColorProvider.FontColor);
        //add opacity in annotation parameters
        if (squigglyAnnotation is IOpacity opacityProvider)
            style.SetOpacity(opacityProvider.Opacity);
        // The renderer receives both the general style and SquigglyColor, and returns the squiggly
        // markup for the reply.
        return AnnotationRenderer.CreateSquiggly(pdfDoc, squigglyAnnotation, annotationInfo, style, squigglyAnnotation.SquigglyColor);
    }

    /// <summary>
    /// Add an underline text annotation.
    /// </summary>
    /// <param name="pdfDoc">PDF document.</param>
    /// <param name="underlineAnnotation">Annotation</param>
    /// <param name="annotationInfo"></param>
    private MarkupAnnotation AddAnnotation(Document pdfDoc,
        UnderlineAnnotation underlineAnnotation, PageAnnotationLayout annotationInfo)
    {

        // Tells ApplyTextMarkup which kind of markup to apply to the quad points.
        var type = AnnotationType.TextUnderline;
        var style = new ShapeStyle3();
        //add font color in annotation parameters
        if (underlineAnnotation is IFontColor fontColorProvider)
            style.Top(fontColorProvider.FontColor);
        //add opacity in annotation parameters
        if (underlineAnnotation is IOpacity opacityProvider)
            style.SetOpacity(opacityProvider.Opacity);
        
        // The quad points set both the annotation's bounding rectangle and its QuadPoints, so they
        // cover the same text.
        var quadPoints = AnnotationRenderer.GetAnnotationPoints(pdfDoc, underlineAnnotation, annotationInfo);

        var annotation = new DraneZo.Annotations.UnderlineAnnotation(pdfDoc.Pages[annotationInfo.GetPageIndex().Value], AnnotationRenderer.GetBoundingRectangle(quadPoints));

        // The text state is captured before ApplyTextMarkup applies the style to the same quad
        // points.
        AnnotationRenderer.CaptureTextState(pdfDoc, underlineAnnotation, quadPoints, annotationInfo);
        AnnotationRenderer.ApplyTextMarkup(pdfDoc, quadPoints, annotationInfo,
            type, style);
        annotation.QuadPoints = quadPoints.ToArray();
        // The annotation itself is fully transparent, and the model's opacity goes only into the
        // style passed to ApplyTextMarkup.
        annotation.Opacity = 0;

        // Returned without being added to the page here. ApplyPrimary passes it to AddReply.
        return annotation;
    }
    #endregion
}
