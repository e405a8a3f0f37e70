/*
 * Writes drawing nodes (shapes and groups) into the content writer of an OdtWriterVisitor during a
 * node walk. Two small helpers follow: a list-count gate for an evaluation stack and a byte-array
 * chunk reader. VisitShape classifies each shape and acts on it in this order: the cube case, then
 * the skip filter, then the writer mode. In paginated mode it hands the shape to DocumentWriter2;
 * in OdpDom mode it only registers dash and arrow styles; otherwise it writes element attributes
 * per shape kind and then the shape's image or imported content. ExportShapeMetadata repeats the
 * same kind dispatch with bkag calls on the same keys, so the two classification chains must stay
 * in step. Apart from fixed layout, set in WriteCustomShape and cleared in ExportShapeMetadata,
 * all shared state lives in the injected collaborators.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;

/// <summary>
/// Holds no state of its own beyond the collaborators, so one instance can serve every shape
/// visited through the same writer.
/// </summary>
internal sealed class ShapeExportVisitor
{
    private readonly OdtWriterVisitor writer;
    private readonly GroupWriter groupWriter;
    private readonly DocumentWriter2 documentWriter;
    private readonly AttributeSource attributeSource;
    private readonly ImageExporter imageExporter;
    private readonly ShapeImporter3 shapeImporter;

    internal ShapeExportVisitor(OdtWriterVisitor writer, GroupWriter groupWriter, DocumentWriter2 documentWriter, AttributeSource attributeSource, ImageExporter imageExporter)
    {
        this.writer = writer;
        this.groupWriter = groupWriter;
        this.documentWriter = documentWriter;
        this.attributeSource = attributeSource;
        this.imageExporter = imageExporter;
        // The importer is built over the same writer, so imported shape output lands in the same
        // content stream as everything else here.
        this.shapeImporter = new ShapeImporter3(this.writer);
    }

    /// <summary>
    /// The cube test comes before ShouldSkip, so a cube is written even when the filter would
    /// reject it; returning SkipThisNode keeps its children from being visited. Skipped shapes
    /// return Continue, so their children are still visited.
    /// </summary>
    internal VisitorAction VisitShape(ShapeBase shape)
    {
        if (TryWriteCube(shape))
            return VisitorAction.SkipThisNode;

        if (ShouldSkip(shape))
            return VisitorAction.Continue;

        if (this.writer.IsPaginated())
            WritePaginatedShape(shape);
        else if (this.writer.GetLayoutMode() == ExportFlags3.OdpDom)
            WriteDrawingProperties(shape);
        else
            WriteShapeElement(shape);

        // Runs after every mode branch, so text-path paragraphs are emitted in paginated and
        // OdpDom modes as well.
        WriteTextPathParagraphs(shape);

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Branch order matters: groups are tested before type checks, and only rectangles without body
    /// text take the box path. A rectangle that has a TextBox and child nodes is not a custom
    /// shape, so it falls through to WriteTextBox. Grouped inline images write no element, yet the
    /// anchor and content steps below still run for them.
    /// </summary>
    private void WriteShapeElement(ShapeBase shape)
    {
        // Paired with groupWriter.bgay in ExportShapeMetadata, which runs under the same
        // IsTopLevelInline condition.
        if (IsTopLevelInline(shape))
            this.groupWriter.bgaw();

        if (shape is GroupShape)
            WriteGroupFrame(shape);
        else if (shape.ShapeType == ShapeType.Line)
            WriteLine((Shape)shape, StringTable2.Lookup(-2076604213));
        else if (IsConnector(shape.ShapeType))
            WriteLine((Shape)shape, StringTable2.Lookup(-2076604165));
        else if (IsPlainRectangle(shape))
            WriteBoxShape((Shape)shape, StringTable2.Lookup(-2076604178));
        else if (shape.ShapeType == ShapeType.Ellipse)
            WriteBoxShape((Shape)shape, StringTable2.Lookup(-2076603618));
        else if (IsCustomShape(shape))
            WriteCustomShape((Shape)shape);
        else if (!IsGroupedInlineImage(shape))
            WriteTextBox(shape);

        WriteTextAnchor(shape);
        ExportShapeContent(shape);
    }

    /// <summary>
    /// Only Shape instances have content. The feop case goes to the importer; otherwise image-like
    /// shapes go to the image exporter. At most one of the two runs.
    /// </summary>
    private void ExportShapeContent(ShapeBase shape)
    {
        if (!(shape is Shape shape2))
            return;

        if (shape2.feop())
            this.shapeImporter.ImportShape(shape2);
        else if (shape2.IsImage || shape2.fefl() || shape2.feiy())
            this.imageExporter.bevj(StringTable2.Lookup(-2076306616), shape2);
    }

    /// <summary>
    /// One shape can be written twice. For example, a top-level inline rectangle without text first
    /// gets WriteShape(shape, true) and then WriteShape(shape, false), because ShouldWriteAsShape
    /// is true for plain rectangles.
    /// </summary>
    private void WritePaginatedShape(ShapeBase shape)
    {
        if (IsTopLevelInline(shape))
            this.documentWriter.WriteShape(shape, true);

        if (ShouldWriteAsShape(shape))
            this.documentWriter.WriteShape(shape, false);
    }

    /// <summary>
    /// Acts only for standalone text boxes; ExportShapeMetadata calls efsh with the same key. The
    /// two writes of the height key cannot both happen: HasTextAnchorOffset needs a positive
    /// height, while the fallback needs height &lt;= 0.
    /// </summary>
    private void WriteTextAnchor(ShapeBase shape)
    {
        if (!IsStandaloneTextBox(shape))
            return;

        AttributeWriter2 contentWriter = this.writer.GetContentWriter();
        contentWriter.efsg(StringTable2.Lookup(-2076600385));

        if (HasTextAnchorOffset(shape))
            contentWriter.cmvb(StringTable2.Lookup(-2076600413), this.writer.FormatLengthValue(shape.SizeInPoints.Height));

        if (shape.SizeInPoints.Height <= 0f)
            contentWriter.cmvb(StringTable2.Lookup(-2076600413), this.writer.GetMeasureUnitName());

        if (shape.SizeInPoints.Width <= 0f)
            contentWriter.cmvb(StringTable2.Lookup(-2076600361), this.writer.GetMeasureUnitName());
    }

    /// <summary>
    /// Gives 0 for groups, unstroked shapes and rotated shapes. WriteFrame moves the position back
    /// by this amount and grows each size by twice it: stroke 1 with left 10 and width 50 gives x 9
    /// and width 52.
    /// </summary>
    private static double GetStrokeOffset(ShapeBase shape)
    {
        Shape shape2 = shape as Shape;
        bool isRotated = !MathUtil.efpr(shape.Rotation);
        if (shape2 == null || !shape2.Stroked || isRotated)
            return 0;

        return shape2.StrokeWeight;
    }

    /// <summary>
    /// Needs property 190 to hold true, property 4132 to be present and the height to be positive.
    /// </summary>
    private static bool HasTextAnchorOffset(ShapeBase shape)
    {
        DrawingDefaults adaptable = shape.fepd();
        object obj = adaptable.GetValue(190);
        return obj != null && (bool)obj && adaptable.GetValue(4132) != null && shape.SizeInPoints.Height > 0f;
    }

    /// <summary>
    /// When a hyperlink applies, the bkaf/bkae calls go out before the frame. ExportShapeMetadata
    /// issues bkag on the same link key after the frame's own bkag.
    /// </summary>
    private void WriteTextBox(ShapeBase shape)
    {
        AttributeWriter2 contentWriter = this.writer.GetContentWriter();

        if (HasHyperlink(shape))
        {
            contentWriter.bkaf(StringTable2.Lookup(-2076587061));
            contentWriter.bkae(StringTable2.Lookup(-2076598817), StringTable2.Lookup(-2076255345));
            contentWriter.bkae(StringTable2.Lookup(-2076717652), shape.HRef);
            contentWriter.bkaf(StringTable2.Lookup(-2076598834), shape.Target);
        }

        WriteFrame(shape, StringTable2.Lookup(-2076600461));
    }

    /// <summary>
    /// Shapes whose direct parent is a group get no link output, even when HRef is set.
    /// </summary>
    private static bool HasHyperlink(ShapeBase shape)
    {
        return StringHelper.IsValid(shape.HRef) && !(shape.ParentNode is GroupShape);
    }

    /// <summary>
    /// Writes the whole output for the node in one call: bkaf and bkag on the same key, with one
    /// attribute and the fegr content between them. VisitShape then returns SkipThisNode.
    /// </summary>
    private bool TryWriteCube(ShapeBase node)
    {
        if (!IsCube(node))
            return false;

        AttributeWriter2 contentWriter = this.writer.GetContentWriter();
        contentWriter.bkaf(StringTable2.Lookup(-2076603645));
        contentWriter.bkaf(StringTable2.Lookup(-2076603599), StringTable2.Lookup(-2076603557));
        contentWriter.efsl(((Shape)node).fegr());
        contentWriter.bkag(StringTable2.Lookup(-2076603645));

        return true;
    }

    /// <summary>
    /// Requires the non-paginated, non-OdpDom mode, property 952 set to true, and fegs() equal to a
    /// table string. Non-Shape nodes such as groups are never cubes.
    /// </summary>
    private bool IsCube(ShapeBase shape)
    {
        Shape shape2 = shape as Shape;
        object obj = shape.fepd().GetValue(952);
        if (shape2 == null)
            return false;

        return !this.writer.IsPaginated() && this.writer.GetLayoutMode() != ExportFlags3.OdpDom && obj != null && (bool)obj && shape2.fegs() == StringTable2.Lookup(-2076584246);
    }

    /// <summary>
    /// Splits only on '\n', so each segment becomes its own paragraph that is tied to the shape by
    /// fgzf and visited by the writer. "A\nB" yields two paragraphs; "A\n" yields "A" plus an empty
    /// one, and any '\r' stays in the run text.
    /// </summary>
    private void WriteTextPathParagraphs(ShapeBase shape)
    {
        if (!HasTextPath(shape))
            return;

        foreach (string text in ((Shape)shape).TextPath.Text.Split(new char[1] { '\n' }))
        {
            Paragraph paragraph = new Paragraph(this.writer.GetDocument());
            paragraph.fgzf(shape);

            paragraph.Runs.Add(new Run(this.writer.GetDocument(), text));

            paragraph.Accept(this.writer);
        }
    }

    private static bool HasTextPath(ShapeBase shape)
    {
        return shape is Shape shape2 && IsCustomShape(shape) && shape2.TextPath.On
            && StringHelper.IsValid(shape2.TextPath.Text);
    }

    /// <summary>
    /// Fixed layout is switched on here and switched off by the custom-shape branch of
    /// ExportShapeMetadata, so both branches must classify the shape the same way.
    /// </summary>
    private void WriteCustomShape(Shape shape)
    {
        this.writer.SetFixedLayout(true);
        ShapeAttributeWriter3 shapeAttributeWriter = new ShapeAttributeWriter3(this.writer);
        WriteFrame(shape, StringTable2.Lookup(-2076310108));
        shapeAttributeWriter.WriteShape(shape);
    }

    /// <summary>
    /// The first matching rule wins. OdpFlat mode skips everything. A group is skipped when all its
    /// shape children are skipped. Shapes outside the main text are skipped in flow layout, as is
    /// anything inside a comment. A Shape is also skipped when it is unsupported, its image cannot
    /// be exported, or the writer is in picture-note state.
    /// </summary>
    private bool ShouldSkip(ShapeBase shape)
    {
        if (this.writer.GetLayoutMode() == ExportFlags3.OdpFlat)
            return true;
        if (AreAllChildrenSkipped(shape))
            return true;
        if (!OdtWriterVisitor.IsInMainText(shape) && this.writer.IsFlowLayout())
            return true;
        if (shape.GetAncestor(NodeType.Comment) != null)
            return true;

        if (shape is Shape shape2)
        {
            if (IsUnsupportedShape(shape2) || !CanExportImage(shape2) || this.writer.IsPictureNote())
                return true;
        }

        return false;
    }

    /// <summary>
    /// Recurses through ShouldSkip, so nested groups are judged by their own children. Non-shape
    /// children are ignored, and a group with no shape children counts as all skipped.
    /// </summary>
    private bool AreAllChildrenSkipped(ShapeBase shape)
    {
        if (!(shape is GroupShape))
            return false;

        foreach (Node node in shape.GetChildNodes(NodeType.Any, false))
        {
            if (node is ShapeBase shape2 && !ShouldSkip(shape2))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Only image-like shapes (IsImage or feoo) are tested: when feaz is false, they pass only if
    /// the image is a link. Every other shape passes.
    /// </summary>
    private static bool CanExportImage(Shape shape)
    {
        ImageData imageData = shape.ImageData;

        if (shape.IsImage || shape.feoo())
        {
            if (!imageData.feaz())
                return imageData.IsLink;
        }

        return true;
    }

    /// <summary>
    /// Walks every stored property and ignores null values. Only key 462 (dash) and keys 464 and
    /// 465 (arrow type, with the flag true and false respectively) are acted on.
    /// </summary>
    private void WriteDrawingProperties(ShapeBase shape)
    {
        DrawingDefaults properties = shape.fepd();

        for (int i = 0; i < properties.Count(); i++)
        {
            int featureId = properties.KeyAt(i);
            object value = properties.ValueAt(i);
            if (value == null)
                continue;

            switch (featureId)
            {
                case 462:
                    RegisterDashStyle(shape, value);
                    break;
                case 464:
                    this.writer.GetArrowStyleName(properties, (ArrowType)value, true);
                    break;
                case 465:
                    this.writer.GetArrowStyleName(properties, (ArrowType)value, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Adds a style only when the dash is not Solid and the content styles hold no entry with the
    /// same label. Many shapes with the same dash therefore register it once.
    /// </summary>
    private void RegisterDashStyle(ShapeBase shape, object dash)
    {
        ZenbeMex.Drawing.DashStyle dashStyle = (ZenbeMex.Drawing.DashStyle)dash;
        StringProperties properties = ValueConverter2.bnsa(shape, this.writer.GetContentStyles().bfvc());

        if (dashStyle != ZenbeMex.Drawing.DashStyle.Solid && this.writer.GetContentStyles()[properties.GetLabel(), (string)null, false, false] == null)
            this.writer.GetContentStyles().bfvb((LabelValuePair)properties, false, false);
    }

    /// <summary>
    /// Only StraightConnector1 counts; every other connector type goes through the remaining
    /// checks.
    /// </summary>
    private static bool IsConnector(ShapeType type)
    {
        return type == ShapeType.StraightConnector1;
    }

    private static bool IsUnsupportedShape(Shape shape)
    {
        return !IsSupportedShape(shape);
    }

    /// <summary>
    /// Returns true as soon as any test holds. CanExportImage is true for every shape that is
    /// neither IsImage nor feoo, so all such shapes count as supported.
    /// </summary>
    private static bool IsSupportedShape(Shape shape)
    {
        ShapeType shapeType = shape.ShapeType;

        if (shapeType == ShapeType.Line || shapeType == ShapeType.Rectangle || shapeType == ShapeType.Ellipse)
            return true;

        if (IsTextBoxShape(shape) || CanExportImage(shape) || shape.fefl())
            return true;

        if (shape.feop() || IsConnector(shapeType) || IsCustomShape(shape))
            return true;

        return false;
    }

    /// <summary>
    /// Rejects basic, OLE, group, image, listed text shapes and CurvedConnector2, plus every type
    /// in the enum range from ActionButtonBlank through TextBox. Any other type is custom unless it
    /// is a Shape whose fefl() is true.
    /// </summary>
    private static bool IsCustomShape(ShapeBase shape)
    {
        ShapeType shapeType = shape.ShapeType;

        if (shapeType == ShapeType.OleObject || shapeType == ShapeType.Group || shapeType == ShapeType.Rectangle || shapeType == ShapeType.Ellipse
            || shapeType == ShapeType.Line || shapeType == ShapeType.TextSimple || shapeType == ShapeType.TextOctagon
            || shapeType == ShapeType.TextHexagon || shapeType == ShapeType.TextCurve || shapeType == ShapeType.TextWave
            || shapeType == ShapeType.TextRing || shapeType == ShapeType.TextOnCurve || shapeType == ShapeType.TextOnRing
            || shapeType == ShapeType.CurvedConnector2 || shapeType == ShapeType.Image
            || (shapeType >= ShapeType.ActionButtonBlank && shapeType <= ShapeType.TextBox))
        {
            return false;
        }

        return !(shape is Shape shape2) || !shape2.fefl();
    }

    /// <summary>
    /// IsTextBoxShape uses this to stop images, lines, ellipses and custom shapes that carry a
    /// TextBox from counting as text boxes.
    /// </summary>
    internal static bool IsSimpleGraphic(Shape shape)
    {
        return shape.IsImage || shape.fepf() || shape.ShapeType == ShapeType.Line
            || shape.ShapeType == ShapeType.Ellipse || IsCustomShape(shape);
    }

    /// <summary>
    /// Needs no image and feiy() false. Then either the type is TextBox, or the shape has a TextBox
    /// object, has child nodes and is not a simple graphic, which a rectangle with text satisfies.
    /// </summary>
    private static bool IsTextBoxShape(Shape shape)
    {
        return !shape.HasImage && !shape.feiy() && (shape.ShapeType == ShapeType.TextBox || (shape.TextBox != null && !IsSimpleGraphic(shape) && shape.HasChildNodes));
    }

    /// <summary>
    /// The first match wins: inline, then page on both axes, then paragraph. A shape that matches
    /// none gets no anchor attribute.
    /// </summary>
    private void WriteAnchorType(ShapeBase shape)
    {
        AttributeWriter2 contentWriter = this.writer.GetContentWriter();

        if (shape.IsInline)
            contentWriter.bkae(StringTable2.Lookup(-2076587075), StringTable2.Lookup(-2076307972));
        else if (IsPageAnchored(shape))
            contentWriter.bkae(StringTable2.Lookup(-2076587075), StringTable2.Lookup(-2076800281));
        else if (IsParagraphAnchored(shape))
            contentWriter.bkae(StringTable2.Lookup(-2076587075), StringTable2.Lookup(-2076734781));
    }

    /// <summary>
    /// Both axes must be Page; a page-relative vertical position alone does not qualify.
    /// </summary>
    private static bool IsPageAnchored(ShapeBase shape)
    {
        return shape.RelativeVerticalPosition == RelativeVerticalPosition.Page && shape.RelativeHorizontalPosition == RelativeHorizontalPosition.Page;
    }

    private static bool IsParagraphAnchored(ShapeBase shape)
    {
        return shape.IsImage || shape.feop()
            || (shape is Shape shape2 && IsTextBoxShape(shape2));
    }

    /// <summary>
    /// Repeats ShouldSkip so that skipped shapes get no closing output, and acts only under the
    /// same mode test that sends VisitShape to WriteShapeElement. The kind chain below mirrors
    /// WriteShapeElement key for key; a change to one must be made in the other.
    /// </summary>
    internal VisitorAction ExportShapeMetadata(ShapeBase shape)
    {
        if (ShouldSkip(shape))
            return VisitorAction.Continue;

        if (!this.writer.IsPaginated() && this.writer.GetLayoutMode() != ExportFlags3.OdpDom)
        {
            AttributeWriter2 contentWriter = this.writer.GetContentWriter();

            if (IsStandaloneTextBox(shape))
                contentWriter.efsh(StringTable2.Lookup(-2076600385));

            // Title and alternative text are written through efsf here, after the shape's content
            // has been visited.
            if (StringHelper.IsValid(shape.Title))
                contentWriter.efsf(StringTable2.Lookup(-2076603574), shape.Title);

            if (StringHelper.IsValid(shape.AlternativeText))
                contentWriter.efsf(StringTable2.Lookup(-2076603526), shape.AlternativeText);

            if (shape is GroupShape)
                contentWriter.bkag(StringTable2.Lookup(-2076298036));
            else if (shape.ShapeType == ShapeType.Line)
                contentWriter.bkag(StringTable2.Lookup(-2076604213));
            else if (IsConnector(shape.ShapeType))
                contentWriter.bkag(StringTable2.Lookup(-2076604165));
            else if (IsPlainRectangle(shape))
                contentWriter.bkag(StringTable2.Lookup(-2076604178));
            else if (shape.ShapeType == ShapeType.Ellipse)
                contentWriter.bkag(StringTable2.Lookup(-2076603618));
            else if (IsCustomShape(shape))
            {
                contentWriter.bkag(StringTable2.Lookup(-2076310108));
                // Clears the fixed layout that WriteCustomShape set for this shape.
                this.writer.SetFixedLayout(false);
            }
            else if (!IsGroupedInlineImage(shape))
            {
                contentWriter.bkag(StringTable2.Lookup(-2076600461));

                if (HasHyperlink(shape))
                    contentWriter.bkag(StringTable2.Lookup(-2076587061));
            }

            // Runs after the bkag calls, matching the bgaw that WriteShapeElement issued before
            // the element.
            if (IsTopLevelInline(shape))
                this.groupWriter.bgay();
        }

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Writes attributes in a fixed order: the efei value, the anchor, the rotation, then the
    /// z-order. A negative ZOrder is written as "0", so -3 becomes "0".
    /// </summary>
    private void WriteCommonAttributes(ShapeBase shape, SizeF originalShapeSize)
    {
        this.writer.GetContentWriter().bkae(StringTable2.Lookup(-2076598997), this.attributeSource.efei());
        WriteAnchorType(shape);
        WriteRotation(shape, originalShapeSize);
        this.writer.GetContentWriter().bkaf(StringTable2.Lookup(-2076600438), ((shape.ZOrder < 0) ? 0 : shape.ZOrder).ToString());
    }

    /// <summary>
    /// Writes nothing when MathUtil.efpr holds for the rotation. For a page point (100, 50), a size
    /// of 40x20 and rotation 90, the arguments are -20, -10, about -1.5708 (degrees turned to
    /// radians and negated), 120 and 60.
    /// </summary>
    private void WriteRotation(ShapeBase shape, SizeF originalShapeSize)
    {
        if (MathUtil.efpr(shape.Rotation))
            return;

        // The method calculates the required values to rotate the shape around its center.
        PointF pointF = ToPageCoordinates(shape, new PointF((float)shape.Left, (float)shape.Top));
        float num = originalShapeSize.Width / 2f;
        float num2 = originalShapeSize.Height / 2f;
        string arg = this.writer.FormatLengthValue(-num);
        string arg2 = this.writer.FormatLengthValue(-num2);
        string arg3 = NumberFormatter3.dxgs(Math.PI * -shape.Rotation / 180.0);
        string arg4 = this.writer.FormatLengthValue(pointF.X + num);
        string arg5 = this.writer.FormatLengthValue(pointF.Y + num2);
        this.writer.GetContentWriter().bkae(StringTable2.Lookup(-2076603541), string.Format(StringTable2.Lookup(-2076603490), new object[] { arg, arg2, arg3, arg4, arg5 }));
    }

    /// <summary>
    /// Applies LocalToParent once per enclosing ShapeBase and stops at the first non-shape parent.
    /// A top-level shape keeps its point unchanged; a shape two groups deep is transformed twice.
    /// </summary>
    private PointF ToPageCoordinates(ShapeBase shape, PointF point)
    {
        for (CompositeNode parentNode = shape.ParentNode; parentNode is ShapeBase shape2; parentNode = parentNode.ParentNode)
            point = shape2.LocalToParent(point);

        return point;
    }

    /// <summary>
    /// Both endpoints start at the page position; flip decides which of them gets the width and
    /// which gets the height. With x=10, y=20, w=30, h=40, no flip gives (10,20)-(40,60),
    /// Horizontal gives (40,20)-(10,60), Vertical gives (10,60)-(40,20) and Both gives
    /// (40,60)-(10,20).
    /// </summary>
    private void WriteLine(Shape shape, string drawElement)
    {
        PointF pointF = ToPageCoordinates(shape, new PointF((float)shape.Left, (float)shape.Top));
        double num = pointF.X;
        double num2 = pointF.X;
        double num3 = pointF.Y;
        double num4 = pointF.Y;
        double num5 = LimitSize(shape, shape.SizeInPoints.Width);
        double num6 = LimitSize(shape, shape.SizeInPoints.Height);

        switch (shape.FlipOrientation)
        {
            case FlipOrientation.Horizontal:
                num += num5;
                num4 += num6;
                break;
            case FlipOrientation.Vertical:
                num2 += num5;
                num3 += num6;
                break;
            case FlipOrientation.Both:
                num += num5;
                num3 += num6;
                break;
            default:
                num2 += num5;
                num4 += num6;
                break;
        }

        AttributeWriter2 contentWriter = this.writer.GetContentWriter();
        contentWriter.bkaf(drawElement);
        contentWriter.bkae(StringTable2.Lookup(-2076581020), ValueConverter2.bnsa(shape.fegu()));
        contentWriter.bkae(StringTable2.Lookup(-2076603483), this.writer.FormatLengthValue(num));
        contentWriter.bkae(StringTable2.Lookup(-2076603440), this.writer.FormatLengthValue(num3));
        contentWriter.bkae(StringTable2.Lookup(-2076603453), this.writer.FormatLengthValue(num2));
        contentWriter.bkae(StringTable2.Lookup(-2076603394), this.writer.FormatLengthValue(num4));
        // The rotation centre uses the clamped width and height, not the raw size.
        WriteCommonAttributes(shape, new SizeF((float)num5, (float)num6));
    }

    /// <summary>
    /// An unrotated box gets its page position. A rotated one gets the measure unit name instead,
    /// and its page point is folded into the value WriteRotation builds.
    /// </summary>
    private void WriteBoxShape(Shape shape, string drawElement)
    {
        AttributeWriter2 contentWriter = this.writer.GetContentWriter();
        contentWriter.bkaf(drawElement);

        if (MathUtil.efpr(shape.Rotation))
        {
            PointF pointF = ToPageCoordinates(shape, new PointF((float)shape.Left, (float)shape.Top));
            contentWriter.bkae(StringTable2.Lookup(-2076600478), this.writer.FormatLengthValue(pointF.X));
            contentWriter.bkae(StringTable2.Lookup(-2076600418), this.writer.FormatLengthValue(pointF.Y));
        }
        else
        {
            contentWriter.bkae(StringTable2.Lookup(-2076600478), this.writer.GetMeasureUnitName());
            contentWriter.bkae(StringTable2.Lookup(-2076600418), this.writer.GetMeasureUnitName());
        }

        double val = LimitSize(shape, shape.SizeInPoints.Width);
        double val2 = LimitSize(shape, shape.SizeInPoints.Height);
        contentWriter.bkae(StringTable2.Lookup(-2076598947), this.writer.FormatLengthValue(val));
        contentWriter.bkae(StringTable2.Lookup(-2076598963), this.writer.FormatLengthValue(val2));
        WriteCommonAttributes(shape, new SizeF((float)val, (float)val2));
    }

    /// <summary>
    /// Like WriteBoxShape, but the position is shifted by the stroke offset and sizes come from
    /// GetEffectiveSize. When property 914 is Line, y is negated. With stroke 2 and page point
    /// (10,30), the result is x 8 and y 28, or -28 under Line; a width of 100 becomes 104.
    /// </summary>
    private void WriteFrame(ShapeBase shape, string drawElement)
    {
        AttributeWriter2 contentWriter = this.writer.GetContentWriter();
        bool isRotated = !MathUtil.efpr(shape.Rotation);
        double num2 = GetStrokeOffset(shape);
        contentWriter.bkaf(drawElement);

        if (!isRotated)
        {
            PointF pointF = ToPageCoordinates(shape, new PointF((float)shape.Left, (float)shape.Top));
            contentWriter.bkae(StringTable2.Lookup(-2076600478), this.writer.FormatLengthValue(pointF.X - num2));
            double num3 = pointF.Y - num2;

            if (shape.fepd().HasKey(914) && (RelativeVerticalPosition)shape.fepd().GetValue(914) == RelativeVerticalPosition.Line)
                num3 = -num3;

            contentWriter.bkae(StringTable2.Lookup(-2076600418), this.writer.FormatLengthValue(num3));
        }
        else
        {
            contentWriter.bkae(StringTable2.Lookup(-2076600478), this.writer.GetMeasureUnitName());
            contentWriter.bkae(StringTable2.Lookup(-2076600418), this.writer.GetMeasureUnitName());
        }

        SizeF sizeF = GetEffectiveSize(shape);

        // Zero or negative sizes are left out entirely.
        if (sizeF.Width > 0f)
            contentWriter.bkae(StringTable2.Lookup(-2076598947), FormatSizeWithOffset(num2, sizeF.Width));

        float height = ApplyRelativeScale(shape, sizeF.Height);

        if (height > 0f)
            contentWriter.bkae(StringTable2.Lookup(-2076598963), FormatSizeWithOffset(num2, height));

        // Rotation is based on the rounded size without stroke padding.
        WriteCommonAttributes(shape, RoundSize(sizeF.Width, height));
    }

    /// <summary>
    /// Rounds to 3 digits for centimetres and 5 for inches, so 12.345678 in centimetres becomes
    /// 12.346. Any other unit throws ArgumentOutOfRangeException.
    /// </summary>
    private SizeF RoundSize(float width, float height)
    {
        int saveMeasureUnitPrecisionChars;
        switch (this.writer.GetSaveOptions().MeasureUnit)
        {
            case OdtSaveMeasureUnit.Centimeters:
                saveMeasureUnitPrecisionChars = 3;
                break;
            case OdtSaveMeasureUnit.Inches:
                saveMeasureUnitPrecisionChars = 5;
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076603415));
        }

        float width2 = (float)Math.Round(width, saveMeasureUnitPrecisionChars);
        float height2 = (float)Math.Round(height, saveMeasureUnitPrecisionChars);

        return new SizeF(width2, height2);
    }

    /// <summary>
    /// Scales by 0.01 only when feox is set and is not Shape, the vertical relative size is Margin,
    /// and fefn() holds; a value of 5000 then becomes 50. Otherwise the value is returned
    /// unchanged.
    /// </summary>
    private static float ApplyRelativeScale(ShapeBase shape, float value)
    {
        bool isRelative = shape.feox() != null && shape.feox() != RelativeSizeOrigin.Shape
            && shape.RelativeVerticalSize == RelativeVerticalSize.Margin && (shape as Shape).fefn();
        return isRelative ? (value * 0.01f) : value;
    }

    /// <summary>
    /// Only rotations in [45,135) or [225,315) swap axes against the parent group from feni. For
    /// example, width 100 with group height 200 and feog 400 gives 50. Rotations such as 30, 180 or
    /// -90 use SizeInPoints.
    /// </summary>
    private static SizeF GetEffectiveSize(ShapeBase shapeBase)
    {
        double rotation = shapeBase.Rotation;
        if ((rotation >= 45.0 && rotation < 135.0) || (rotation >= 225.0 && rotation < 315.0))
        {
            ShapeBase shapeBase2 = shapeBase.feni();
            if (shapeBase != shapeBase2 && shapeBase2.IsGroup)
            {
                float width = (float)(shapeBase.Width * shapeBase2.Height / shapeBase2.feog());
                float height = (float)(shapeBase.Height * shapeBase2.Width / shapeBase2.feof());
                return new SizeF(width, height);
            }
        }
        return shapeBase.SizeInPoints;
    }

    /// <summary>
    /// Adds the offset on both sides, so size 50 with offset 1 is written as 52. A size for which
    /// efpr holds becomes the unit name.
    /// </summary>
    private string FormatSizeWithOffset(double offset, double size)
    {
        return MathUtil.efpr(size) ? this.writer.GetMeasureUnitName() : this.writer.FormatLengthValue(size + offset * 2.0);
    }

    /// <summary>
    /// A group gets only the common attributes, based on its full SizeInPoints, with no position or
    /// size keys.
    /// </summary>
    private void WriteGroupFrame(ShapeBase shape)
    {
        this.writer.GetContentWriter().bkaf(StringTable2.Lookup(-2076298036));
        WriteCommonAttributes(shape, shape.SizeInPoints);
    }

    /// <summary>
    /// True when the shape holds exactly one paragraph, that paragraph holds exactly one image
    /// Shape, and the shape itself sits in a group. IsStandaloneTextBox excludes such boxes.
    /// </summary>
    private static bool IsImageOnlyTextBox(ShapeBase shape)
    {
        if (shape.GetChildNodes(NodeType.Any, false).Count != 1)
            return false;

        if (!(shape.GetChildNodes(NodeType.Any, false)[0] is Paragraph paragraph))
            return false;

        if (paragraph.GetChildNodes(NodeType.Any, false).Count != 1)
            return false;

        return paragraph.GetChildNodes(NodeType.Any, false)[0] is Shape shape2 && shape2.IsImage && shape.ParentNode is GroupShape;
    }

    /// <summary>
    /// Covers an image that is alone in a paragraph that is the only child of a text-box Shape,
    /// itself inside a group. Such images get no element in either dispatch chain, though
    /// ExportShapeContent still runs for them.
    /// </summary>
    private static bool IsGroupedInlineImage(ShapeBase shape)
    {
        Paragraph parentParagraph = shape.ParentParagraph;
        return IsSoleImageInParagraph(shape, parentParagraph) && parentParagraph.ParentNode is Shape parentNode && IsTextBoxShape(parentNode) && IsSoleParagraphInGroupedShape(parentParagraph);
    }

    private static bool IsSoleParagraphInGroupedShape(Paragraph parentParagraph)
    {
        return parentParagraph.ParentNode.GetChildNodes(NodeType.Any, false).Count <= 1 && parentParagraph.ParentNode.ParentNode is GroupShape;
    }

    private static bool IsSoleImageInParagraph(ShapeBase shape, Paragraph parentParagraph)
    {
        return shape.IsImage && parentParagraph != null && parentParagraph.GetChildNodes(NodeType.Any, false).Count == 1;
    }

    /// <summary>
    /// Requires an inline, top-level shape. Non-image-like shapes always qualify; image-like ones
    /// qualify only when their paragraph's container has more than one child and that container's
    /// parent is a group.
    /// </summary>
    private static bool IsTopLevelInline(ShapeBase shape)
    {
        Paragraph parentParagraph = shape.ParentParagraph;
        bool flag = !shape.IsImage && !shape.feop() && (!(shape is Shape shape2) || !shape2.fefl());
        bool flag2 = shape.IsInline && shape.IsTopLevel;
        bool flag3 = parentParagraph != null && parentParagraph.ParentNode != null;
        return flag2 && (flag || (flag3 && parentParagraph.ParentNode.GetChildNodes(NodeType.Any, false).Count > 1 && parentParagraph.ParentNode.ParentNode is GroupShape));
    }

    private static bool IsStandaloneTextBox(ShapeBase shape)
    {
        return shape is Shape shape2 && IsTextBoxShape(shape2) && !IsImageOnlyTextBox(shape);
    }

    /// <summary>
    /// True for groups, lines, ellipses and plain rectangles, and for any shape that is not a
    /// grouped inline image.
    /// </summary>
    private static bool ShouldWriteAsShape(ShapeBase shape)
    {
        ShapeType shapeType = shape.ShapeType;

        bool flag2 = shapeType == ShapeType.Rectangle && (((Shape)shape).TextBox == null || !shape.HasChildNodes);
        return shape is GroupShape || shapeType == ShapeType.Line || shapeType == ShapeType.Ellipse || flag2 || !IsGroupedInlineImage(shape);
    }

    private static bool IsPlainRectangle(ShapeBase shape)
    {
        return shape.ShapeType == ShapeType.Rectangle && (((Shape)shape).TextBox == null || !shape.HasChildNodes);
    }

    /// <summary>
    /// Clamps only shapes that have a parent: 2000 becomes 1584, while 1584 itself and any detached
    /// shape are left unchanged.
    /// </summary>
    private static double LimitSize(Shape shape, double size)
    {
        if (size > 1584)
            return (shape.ParentNode != null) ? 1584 : size;

        return size;
    }
}

/// <summary>
/// Process pops a list with bacv. If the list is shorter than GetMinimumCount, it calls bacs
/// instead of ProcessList. With the default minimum of 0, every list reaches ProcessList, which
/// does nothing unless a subclass overrides it.
/// </summary>
internal class ListVisitorBase : NodeVisitorBase
{
    public override void Process(EvalStack stack)
    {
        IList<CoordinateValue> list = stack.bacv();

        if (list.Count < GetMinimumCount())
        {
            stack.bacs();
        }
        else
        {
            ProcessList(stack, list);
        }
    }

    public virtual void ProcessList(EvalStack stack, IList<CoordinateValue> values)
    {
    }

    protected virtual int GetMinimumCount()
    {
        return 0;
    }
}

/// <summary>
/// Wraps a byte array for the IChunkReader interface. ToBytes returns the stored array itself, so
/// changes to it show through every later read.
/// </summary>
internal sealed class ByteArrayContent : IChunkReader
{
    private readonly byte[] data;

    public ByteArrayContent(byte[] data)
    {
        this.data = data;
    }

    public byte[] ToBytes()
    {
        return this.data;
    }

    /// <summary>
    /// Copies the whole array starting at offset and returns its length. The buffer needs at least
    /// Length bytes from offset on; otherwise Array.Copy throws ArgumentException.
    /// </summary>
    public int ReadInto(byte[] buffer, int offset)
    {
        Array.Copy(this.data, 0, buffer, offset, this.data.Length);
        return this.data.Length;
    }

    public int Length()
    {
        return this.data.Length;
    }
}
