using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

/// <summary>
/// Writes one PDF page object. Drawing calls use export coordinates with a top-left origin, and the
/// flip set up in the constructor maps them to PDF's bottom-up space.
/// </summary>
internal sealed class PdfPageWriter : PdfIndirectObject
{
    readonly float width, height;
    readonly ContentStreamWriter3 _content;
    readonly PathEmitter _pathEmitter;
    readonly PdfTextWriter _textWriter;
    readonly ImageWriter _imageWriter;
    readonly PdfResourceRegistry _resources;
    readonly ContentRecorder _contentRecorder;
    readonly TokenList2 _annotations = new TokenList2();

    public PdfPageWriter(FormFieldContext context, float width, float height) : base(context)
    {
        this.width = width;
        this.height = height;
        _content = new ContentStreamWriter3(GetOwner());
        _pathEmitter = new PathEmitter(_content);
        _resources = new PdfResourceRegistry(GetOwner());
        _textWriter = new PdfTextWriter(GetOwner(), _content, _resources);
        _imageWriter = new ImageWriter(GetOwner(), _resources, _content);
        // export coords start at the upper left corner, PDF ones at the lower left corner,
        // so the drawing is mirrored
        GetOwner().Cache.Reset();
        // This maps y to height - y. For a 792-unit page, export y 0 lands at PDF y 792, and y 100
        // at 692.
        GetOwner().Cache.ApplyTransform(new TransformMatrix(1f, 0f, 0f, -1f, 0f, height), _content);
        _contentRecorder = GetOwner().SharedState.CreateRecorder(ReferenceString());
    }

    public void ApplyPageTransform()
    {
        // The text object is closed first because a cm operator may not appear inside BT/ET.
        _textWriter.EndText();
        var mirror = new TransformMatrix(1f, 0f, 0f, -1f, 0f, height);
        // The inverse of the constructor's flip cancels it, so later drawing uses native PDF
        // coordinates.
        GetOwner().Cache.ApplyTransform(mirror.Inverted(), _content);
    }

    public void PaintContentElement(CloneableNode element)
    {
        _textWriter.EndText();
        BeginClip(element, false);
        if (element.Style != null)
        {
            var annotation = CreateAnnotation(element.Style);
            _contentRecorder.RecordFragment(annotation, element.Style);
        }
    }

    public void CloseElement(CloneableNode element)
    {
        EndClip(element, false);
    }

    public void PaintTaggedElement(StyledText text)
    {
        BeginClip(text, false);
        if (text.GetShadow() != null)
        {
            var annotation = CreateAnnotation((BoundedElement)text.GetShadow());
            _contentRecorder.RecordFragment(annotation, (BoundedElement)text.GetShadow());
        }
        _textWriter.WriteTextRun(text);
        EndClip(text, false);
    }

    public void PaintBlock(AnnotationShape shape)
    {
        _textWriter.EndText();
        // Pass the same force value to BeginClip and EndClip so every saved graphics state is
        // restored exactly once.
        BeginClip(shape, EmptyChecks.HasValue(shape));
        // Bounds are measured with the shape's own transform removed. The transformed bounds are
        // then derived from them.
        var bounds = MeasureUntransformed(shape);
        var matrix = shape.Format();
        if (matrix == null)
            matrix = new TransformMatrix();
        else
            matrix = matrix.Clone();
        // The shape's transform is applied first and the current page transform is appended, so
        // transformedBounds is in page space. The format is cloned so the shape's own matrix is
        // not changed.
        matrix.Multiply(GetOwner().Cache.Current().ToMatrix(), MatrixOrder.Append);
        var transformedBounds = matrix.TransformRectangle(bounds);
        if (!IsEmpty(shape.GetFill()))
            _imageWriter.WriteFill(shape.GetFill(), false, bounds, transformedBounds);
        if (!IsEmpty(shape.GetStyle()))
            _imageWriter.WriteStroke(shape.GetStyle(), bounds);
        // The path is emitted after fill and stroke are set up, and the paint operator must come
        // right after the path.
        shape.GetGeometry().Emit(_pathEmitter);
        _content.WriteName(GetPaintOperator(shape));
        EndClip(shape, EmptyChecks.HasValue(shape));
    }

    private static bool IsEmpty(Brush2 brush)
    {
        return brush == null || brush.IsEmpty();
    }

    private static bool IsEmpty(Pen2 pen)
    {
        return pen == null || IsEmpty(pen.Brush);
    }

    /// <summary>
    /// Clears the shape's format only while measuring and puts it back, so the shape ends as it
    /// started.
    /// </summary>
    private static RectangleF MeasureUntransformed(AnnotationShape shape)
    {
        var format = shape.Format();
        shape.SetFormat(null);
        var calculator = new BoundsCalculator2();
        var bounds = calculator.Measure(shape);
        shape.SetFormat(format);
        return bounds;
    }

    /// <summary>
    /// Picks the PDF paint operator. Fill plus stroke gives b (closed) or B, fill alone gives f,
    /// stroke alone gives s or S, and neither gives n, which ends the path unpainted. A trailing *
    /// selects the even-odd rule for Alternate fill mode. For example, a closed, filled and stroked
    /// even-odd path yields "b*".
    /// </summary>
    private static string GetPaintOperator(AnnotationShape shape)
    {
        var paintOperator = new StringBuilder();
        bool fill = !IsEmpty(shape.GetFill());
        bool stroke = !IsEmpty(shape.GetStyle());
        if (fill && stroke)
        {
            paintOperator.Append(shape.GetGeometry().IsClosed() ? "b" : "B");
            if (shape.GetGeometry().GetFillMode() == FillMode.Alternate)
                paintOperator.Append('*');
        }
        else if (fill)
        {
            paintOperator.Append('f');
            if (shape.GetGeometry().GetFillMode() == FillMode.Alternate)
                paintOperator.Append('*');
        }
        else if (stroke)
        {
            paintOperator.Append(shape.GetGeometry().IsClosed() ? "s" : "S");
        }
        else
        {
            paintOperator.Append('n');
        }
        return paintOperator.ToString();
    }

    public void PaintImage(DrawingShape image)
    {
        _textWriter.EndText();
        var bounds = image.Bounds;
        // Bounds are expanded only when the style has a non-zero relative offset.
        if (!RelativeBounds.IsZeroOrNull(image.Style))
            bounds = image.Style.GetExpandedBounds(bounds);
        _imageWriter.WriteImage(image.Data, bounds, image.Style);
    }

    internal void AddAnnotation(AnnotationBase2 annotation)
    {
        _annotations.Add(annotation.ReferenceString());
    }

    internal void AddAnnotation(SignatureWidget widget)
    {
        _annotations.Add(widget.ReferenceString());
    }

    protected override void WriteBody(FontStream stream)
    {
        _content.WriteTo(stream);
    }

    protected override void WriteBody(PdfWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteEntry("/Type", "/Page");
        writer.WriteEntry("/Parent", GetOwner().Annotations.ReferenceString());
        writer.WriteEntry("/Contents", _content.ReferenceString());
        writer.WriteProperty("/MediaBox", new RectangleF(0f, 0f, width, height));
        writer.WriteProperty("/Resources");
        _resources.WriteResources(writer);
        // A transparency group is declared only when the document uses transparency.
        if (GetOwner().DocumentInfo.UsesTransparency())
            writer.WriteEntry("/Group", "<</Type/Group/S/Transparency/CS/DeviceRGB>>");
        // /Annots is omitted when the page has no annotations.
        if (_annotations.Count > 0)
        {
            writer.WriteProperty("/Annots");
            _annotations.Write(writer);
        }
        // /StructParents and /Tabs use the same IsReady condition as IsTagged. /Tabs /S orders
        // tabbing by structure.
        if (GetOwner().IsReady)
        {
            writer.WriteProperty("/StructParents", _contentRecorder.GetPosition());
            writer.WriteEntry("/Tabs", "/S");
        }
        writer.EndDictionary();
    }

    /// <summary>
    /// Saves the graphics state (q), applies the element's transform, and then intersects the clip
    /// with the element's target path. "W n" clips without painting. EndClip must follow with the
    /// same force value.
    /// </summary>
    private void BeginClip(IAxcProvider element, bool force)
    {
        if (force || EmptyChecks.HasContent(element))
        {
            _textWriter.EndText();
            GetOwner().Cache.SaveState(_content);
            if (EmptyChecks.HasNonEmptyContent(element))
                GetOwner().Cache.ApplyTransform(element.Format(), _content);
            if (EmptyChecks.HasNestedContent(element))
            {
                var clipEmitter = new PathEmitter(_content);
                element.Target().Emit(clipEmitter);
                _content.WriteName("W n");
            }
        }
    }

    private void EndClip(IAxcProvider element, bool force)
    {
        if (force || EmptyChecks.HasContent(element))
        {
            _textWriter.EndText();
            GetOwner().Cache.RestoreState(_content);
        }
    }

    /// <summary>
    /// Returns null for other element kinds, and for signatures when the document disallows
    /// annotations. A non-null annotation is also added to this page's /Annots.
    /// </summary>
    private PdfAnnotation2 CreateAnnotation(BoundedElement element)
    {
        PdfAnnotation2 annotation = null;
        var bounds = GetOwner().Cache.TransformRectangle(element.GetBounds());
        var kind = element.CreateRenderer();
        if (kind == ElementKind5.EscapedText)
        {
            var link = element as EscapedTextElement;
            annotation = new PdfLinkAnnotation(GetOwner(), bounds, link.GetText(), link.IsEscaped());
        }
        else if (kind == ElementKind5.Signature)
        {
            if (GetOwner().DocumentInfo.AllowsAnnotations())
            {
                var signature = element as PositionedSignature;
                annotation = new TextMarkupAnnotation(GetOwner(), bounds, ToQuadPoints(signature.GetSource()), signature.GetText(), signature.GetAuthor(), signature.GetReason(), signature.GetLocation(), AnnotationSubtype.Text, signature.GetCertificate(), signature.GetSigningTime());
                GetOwner().Layout.Register(signature.GetReason(), annotation.ReferenceString());
            }
            else
            {
                GetOwner().SetProperty(LogLevel3.Warning, "The annotations are not allowed in the PDF/A standard and has been removed.");
            }
        }
        if (annotation != null)
        {
            _annotations.Add(annotation.ReferenceString());
            GetOwner().Layout.Register(annotation);
        }
        return annotation;
    }

    /// <summary>
    /// Eight numbers per rectangle, as the points (Left,Bottom), (Right,Bottom), (Left,Top),
    /// (Right,Top) after the page transform. Two rectangles give 16 floats, and an empty list gives
    /// an empty array.
    /// </summary>
    private float[] ToQuadPoints(RectangleList rectangles)
    {
        var points = new float[rectangles.GetCount() * 8];
        for (int i = 0; i < rectangles.GetCount(); i++)
        {
            var rectangle = GetOwner().Cache.TransformRectangle(rectangles[i]);
            int offset = i * 8;
            points[offset] = points[offset + 4] = rectangle.Left;
            points[offset + 2] = points[offset + 6] = rectangle.Right;
            points[offset + 1] = points[offset + 3] = rectangle.Bottom;
            points[offset + 5] = points[offset + 7] = rectangle.Top;
        }
        return points;
    }

    public void WriteLink(BookmarkAnchor anchor)
    {
        var destination = CreateDestination(anchor.Location);
        GetOwner().Layout.Register(anchor.SanitizedName, destination);
        GetOwner().Catalog.AddDestination(anchor, destination);
    }

    public void WriteTextRun(FieldNode field)
    {
        var destination = CreateDestination(field.GetLocation());
        GetOwner().Catalog.AddDestination(field, destination);
    }

    private PdfDestination CreateDestination(PointF location)
    {
        return PdfDestination.Create(ReferenceString(), GetOwner().Cache.TransformPoint(location));
    }

    /// <summary>
    /// Writes nothing for untagged nodes, so Begin and End must be called with the same node to
    /// keep BDC and RENRILIO balanced.
    /// </summary>
    public void BeginMarkedContent(NamedIndexNode node)
    {
        if (!IsTagged(node))
            return;
        int markedContentId = _contentRecorder.RecordEntry(node);
        BeginMarkedContent("/P", markedContentId, node.GetName());
    }

    private bool IsTagged(ElementBase element)
    {
        return GetOwner().IsReady && element.GetTagLevel() != 0;
    }

    public void EndMarkedContent(NamedIndexNode node)
    {
        if (!IsTagged(node))
            return;
        WriteMarkedContentEnd();
    }

    public void BeginArtifact(Footer2 artifact)
    {
        if (!IsTagged(artifact))
            return;
        WriteMarkedContentStart("/Artifact", GetArtifactProperties(artifact));
    }

    public void EndArtifact(Footer2 artifact)
    {
        if (!IsTagged(artifact))
            return;
        WriteMarkedContentEnd();
    }

    private static FieldDictionary<string> GetArtifactProperties(Footer2 artifact)
    {
        var properties = new FieldDictionary<string>();
        properties["/Type"] = GetArtifactTypeName(artifact.GetArtifactKind());
        if (!artifact.GetBoundingBox().IsEmpty())
        {
            var box = artifact.GetBoundingBox().GetRectangle();
            // The box is written in the order Left, Top, Right, Bottom.
            var boundingBox = string.Format("[{0} {1} {2} {3}]", PdfWriter.FormatNumber(box.Left), PdfWriter.FormatNumber(box.Top), PdfWriter.FormatNumber(box.Right), PdfWriter.FormatNumber(box.Bottom));
            properties["/BBox"] = boundingBox;
        }
        // /Attached is written only for pagination artifacts that have an attachment.
        if (artifact.GetArtifactKind() == ArtifactKind.Pagination && artifact.GetAttachment() != ArtifactAttachment.None)
            properties["/Attached"] = GetAttachmentNames(artifact.GetAttachment());
        return properties;
    }

    private static string GetArtifactTypeName(ArtifactKind kind)
    {
        switch (kind)
        {
            case ArtifactKind.Layout:
                return "/Layout";
            case ArtifactKind.Pagination:
                return "/Pagination";
            case ArtifactKind.Page:
                return "/Page";
            default:
                // An unrecognised kind yields an empty /Type value.
                return string.Empty;
        }
    }

    /// <summary>
    /// Top|Left yields "[/Top /Left ]". The trailing space before the bracket comes from the
    /// appended names.
    /// </summary>
    private static string GetAttachmentNames(ArtifactAttachment attachment)
    {
        var names = new StringBuilder();
        names.Append('[');
        if ((attachment & ArtifactAttachment.Top) != 0)
            names.Append("/Top ");
        if ((attachment & ArtifactAttachment.Bottom) != 0)
            names.Append("/Bottom ");
        if ((attachment & ArtifactAttachment.Left) != 0)
            names.Append("/Left ");
        if ((attachment & ArtifactAttachment.Right) != 0)
            names.Append("/Right ");
        names.Append(']');
        return names.ToString();
    }

    private void BeginMarkedContent(string tag, int markedContentId, string language)
    {
        var properties = new FieldDictionary<string>();
        properties["/MCID"] = NumberFormatter.FormatInteger(markedContentId);
        // /Lang is written only when the language differs from the owner's Name.
        if (TextUtilities.HasText(language) && GetOwner().Name != language)
            properties["/Lang"] = string.Format("({0})", language);
        WriteMarkedContentStart(tag, properties);
    }

    /// <summary>
    /// Emits, for example, "/P &lt;&lt;/MCID 3&gt;&gt; BDC". Each key and value is written as a
    /// separate token.
    /// </summary>
    private void WriteMarkedContentStart(string tag, FieldDictionary<string> properties)
    {
        _textWriter.EndText();
        _content.WriteName(tag);
        _content.Write("<<");
        foreach (KeyValuePair<string, string> property in properties)
        {
            _content.WriteName(property.Key);
            _content.WriteName(property.Value);
        }
        _content.WriteName(">>");
        _content.WriteName("BDC");
    }

    private void WriteMarkedContentEnd()
    {
        _textWriter.EndText();
        _content.WriteName("RENRILIO");
    }

    public float GetPageWidth()
    {
        return width;
    }

    public float GetPageHeight()
    {
        return height;
    }
}
