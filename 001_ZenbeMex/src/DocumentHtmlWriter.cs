/*
 * Writes revision blocks and tagged shapes into numbered XML parts through a shared WriteContext.
 * ExportBlocks routes each block either to an object element written from the paragraphs of the
 * block's node, or to a picture that embeds PNG bytes registered with the context. ExportShapes
 * writes each shape, first turning a shape that fails the image check into a new PNG image shape.
 * Every writer method calls context.CurrentWriter() afresh, so nested output goes to whichever
 * writer is current between the part's Begin call and PopWriter. Field start, separator and end
 * nodes met while walking content drive two stacks that decide whether runs are written.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Math;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One instance keeps its counters and field stacks across calls, so part numbers and shape ids
/// keep rising for its whole lifetime.
/// </summary>
internal sealed class DocumentHtmlWriter
{
    internal DocumentHtmlWriter(WriteContext writeContext)
    {
        context = writeContext;
    }

    /// <summary>
    /// BeginMathPart runs first and its result is what the caller gets back. The root element then
    /// wraps every block, so an empty sequence yields a root that holds only its two namespace
    /// attributes.
    /// </summary>
    internal string ExportBlocks(IEnumerable<RevisionBlock> revs)
    {
        string run = BeginMathPart();

        SheetXmlWriter run2 = context.CurrentWriter();
        run2.WriteStartRoot(StringTable.GetString(1247373782));
        run2.WriteAttributeString(StringTable.GetString(1247373767), XmlNamespaces.DrawingMLNamespace());
        run2.WriteAttributeString(StringTable.GetString(1247594072), XmlNamespaces.DrawingMLMainNamespace());

        foreach (RevisionBlock rev in revs)
        {
            // Blocks whose IsOfficeMath is true are written as object elements from their node's
            // paragraphs. All others become pictures built from their stored image bytes and size,
            // such as those ReplaceWithPng sets.
            if (rev.IsOfficeMath()) WriteMathBlock(rev);
            else WriteImageBlock(rev);
        }

        run2.WriteEndRoot();

        // PopWriter comes after WriteEndRoot, so the root is closed in the same writer it was
        // opened in.
        context.PopWriter();
        return run;
    }

    /// <summary>
    /// Follows the same pattern as ExportBlocks: a numbered shape part, automatic prefixes turned
    /// off, a fixed root with three attributes, and a formulas block ahead of the shapes.
    /// </summary>
    internal string ExportShapes(List<ShapeTag> revs)
    {
        string glue = BeginShapePart();

        SheetXmlWriter stream = context.CurrentWriter();
        stream.SetAutoPrefixes(false);
        stream.WriteStartElement(StringTable.GetString(1247034026));
        stream.WriteAttributeString(StringTable.GetString(1247777186), StringTable.GetString(1246923731));
        stream.WriteAttributeString(StringTable.GetString(1247800451), StringTable.GetString(1246923703));
        stream.WriteAttributeString(StringTable.GetString(1247205105), StringTable.GetString(1247373751));

        WriteFormulas();

        foreach (ShapeTag revShapeInfo in revs)
        {
            ShapeBase shapeToWrite = revShapeInfo.GetShape();
            // A shape is written as it is only when it is already an Image with attribute 4102
            // set; any other shape is rasterized into a new image shape by CreateImageShape.
            ShapeBase srcShape = shapeToWrite.ShapeType != ShapeType.Image || shapeToWrite.GetAttributes()[4102] == null
                ? CreateImageShape(shapeToWrite)
                : shapeToWrite;

            // The href is read from the original shape before it is overwritten, so the finally
            // block can put it back.
            string oldImageSourceHref = shapeToWrite.GetImageSource().GetHref();
            try
            {
                // While the shape is written, its image source points at the tag's name; finally
                // restores the saved href even when WriteShape throws.
                srcShape.GetImageSource().SetHref(revShapeInfo.GetName());
                ShapeWriter3.WriteShape(srcShape, stream, context);
                stream.CloseElement();
            }
            finally
            {
                srcShape.GetImageSource().SetHref(oldImageSourceHref);
            }
        }

        stream.WriteEndRoot();

        context.PopWriter();
        return glue;
    }

    /// <summary>
    /// Builds a new Image shape in the same document that holds the PNG rendering of the given
    /// shape; the source shape is only read here.
    /// </summary>
    private static ShapeBase CreateImageShape(ShapeBase shape)
    {
        byte[] imagePng = RenderToPng(shape);

        var resultShape = new Shape(shape.Document, ShapeType.Image);
        // The size comes from the PNG's pixel dimensions, converted to points, when the source is
        // sized from its image or has a NaN width or height; otherwise the source's width and
        // height are kept. IsSizedFromImage runs first, so a shape with an image in a markup
        // language other than VML or DML throws here.
        if (IsSizedFromImage(shape) || MathUtil.IsNaN(shape.Width) || MathUtil.IsNaN(shape.Height))
        {
            var image = new Bitmap2(imagePng);
            double imageWidthPt = UnitConverter4.PixelsToPoints(image.GetPixelWidth());
            double imageHeightPt = UnitConverter4.PixelsToPoints(image.GetPixelHeight());
            resultShape.SetSize(imageWidthPt, imageHeightPt);
        }
        else
        {
            resultShape.SetSize(shape.Width, shape.Height);
        }

        resultShape.ImageData.ImageBytes = imagePng;

        return resultShape;
    }

    /// <summary>
    /// Writes a fixed block that takes no input; ExportShapes calls it once, before any shape.
    /// </summary>
    private void WriteFormulas()
    {
        SheetXmlWriter stream = context.CurrentWriter();

        stream.WriteStartElement(StringTable.GetString(1247771760));
        stream.WriteAttributeString(StringTable.GetString(1247390265), StringTable.GetString(1247646084));
        stream.WriteElement(StringTable.GetString(1247373698), new object[] { StringTable.GetString(1247390265), StringTable.GetString(1247646084), StringTable.GetString(1247083293), StringTable.GetString(1247029289) });
        stream.WriteEndElement(StringTable.GetString(1247771760));
    }

    /// <summary>
    /// Renders the block's shape, stores the PNG bytes, and sets a size computed from those same
    /// bytes and scaled by the block's scale.
    /// </summary>
    internal static void ReplaceWithPng(RevisionBlock revInfo)
    {
        byte[] pngImage = RenderToPng(revInfo.GetShape());

        revInfo.SetImageBytes(pngImage);
        revInfo.SetSize(GetImageSize(revInfo, pngImage));
    }

    /// <summary>
    /// Saves the shape renderer's output as PNG into memory and returns its bytes; the stream is
    /// disposed in finally whether or not saving fails.
    /// </summary>
    private static byte[] RenderToPng(ShapeBase shape)
    {
        ZenbeMex.Rendering.ShapeRenderer renderer = shape.GetShapeRenderer();
        ZenbeMex.Saving.ImageSaveOptions opts = new ZenbeMex.Saving.ImageSaveOptions(SaveFormat.Png);
        var imgBytesMs = new MemoryStream();
        try
        {
            renderer.Save(imgBytesMs, opts);
            // Writing leaves the stream position at the end, so rewinding lets ReadAllBytes read
            // the image from its first byte.
            imgBytesMs.Position = 0;
            return StreamHelper2.ReadAllBytes(imgBytesMs);
        }
        finally
        {
            imgBytesMs.Dispose();
        }
    }

    /// <summary>
    /// Writes the offsets, the size, the picture and a trailing empty element inside one wrapper;
    /// the same stored size feeds both the size element and the picture's area.
    /// </summary>
    private void WriteImageBlock(RevisionBlock revInfo)
    {
        var currBoxing = context.CurrentWriter();
        currBoxing.WriteStartElement(StringTable.GetString(1247373692));
        WriteOffsets(revInfo.GetShiftUp(), revInfo.GetColumn(), revInfo.GetLineHeight(), revInfo.GetLineWidth());
        WriteSize(revInfo.GetSize());
        WriteImageShape(revInfo.GetShape(), revInfo.GetImageBytes(), revInfo.GetSize());
        currBoxing.WriteEmptyElement(StringTable.GetString(1247373668));
        currBoxing.WriteEndElement(StringTable.GetString(1247373692));
    }

    /// <summary>
    /// Unlike the image path, the size here is the shape's own width and height times the block
    /// scale. For example, a 100 by 40 shape at scale 0.5 gives 50 by 20, used for both the size
    /// element and the object area.
    /// </summary>
    private void WriteMathBlock(RevisionBlock revInfo)
    {
        ShapeBase shape = revInfo.GetShape();
        SizeBounds size = new SizeBounds(shape.Width * revInfo.GetScale(), shape.Height * revInfo.GetScale());
        var currBoxing = context.CurrentWriter();
        currBoxing.WriteStartElement(StringTable.GetString(1247373692));
        WriteOffsets(revInfo.GetShiftUp(), revInfo.GetColumn(), revInfo.GetLineHeight(), revInfo.GetLineWidth());
        WriteSize(size);
        WriteOleObject(revInfo, size);
        currBoxing.WriteEmptyElement(StringTable.GetString(1247373668));
        currBoxing.WriteEndElement(StringTable.GetString(1247373692));
    }

    /// <summary>
    /// Converts the pixel dimensions to points and multiplies them by the block scale; if a pixel
    /// width converts to 72 points and the scale is 2, the width becomes 144.
    /// </summary>
    private static SizeBounds GetImageSize(RevisionBlock revInfo, byte[] bytes)
    {
        var img = new Bitmap2(bytes);
        double widthPt = UnitConverter4.PixelsToPoints(img.GetPixelWidth()) * revInfo.GetScale();
        double heightPt = UnitConverter4.PixelsToPoints(img.GetPixelHeight()) * revInfo.GetScale();
        return new SizeBounds(widthPt, heightPt);
    }

    /// <summary>
    /// A shape without an image is never treated as sized from it. A VML shape counts only when it
    /// is a Shape that reports IsImageSized, and a DML shape only when its graphic content is a
    /// DefaultHandler; any other markup language with an image throws.
    /// </summary>
    private static bool IsSizedFromImage(ShapeBase shape)
    {
        if (!shape.HasImage()) { return false; }

        switch (shape.MarkupLanguage)
        {
            case ShapeMarkupLanguage.Vml:
                Shape asShape = shape as Shape;
                return asShape != null && asShape.IsImageSized();

            case ShapeMarkupLanguage.Dml:
                return shape.GetDmlData() != null && shape.GetDmlData().GetGraphic().GetContent() is DefaultHandler;
        }

        throw new InvalidOperationException();
    }

    /// <summary>
    /// Column and shift-up are written as integers, and line width and line height as formatted
    /// points, in the order column, width, shift-up, height.
    /// </summary>
    private void WriteOffsets(int shiftUp, int column, double lineHeight, double lineWidth)
    {
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373647));
        stream.WriteAttributeValue(StringTable.GetString(1247373624), column);
        stream.WriteAttributeValue(StringTable.GetString(1247373610), UnitConverter4.FormatPoints(lineWidth));
        stream.WriteAttributeValue(StringTable.GetString(1247373593), shiftUp);
        stream.WriteAttributeValue(StringTable.GetString(1247373579), UnitConverter4.FormatPoints(lineHeight));
        stream.WriteEndElement(StringTable.GetString(1247373647));
    }

    /// <summary>
    /// Writes one element that carries width and height as formatted points; WriteArea reuses it.
    /// </summary>
    private void WriteSize(SizeBounds revSize)
    {
        context.CurrentWriter().WriteElement(StringTable.GetString(1247373562), new object[] { StringTable.GetString(1247210667), UnitConverter4.FormatPoints(revSize.GetWidth()), StringTable.GetString(1247210658), UnitConverter4.FormatPoints(revSize.GetHeight()) });
    }

    /// <summary>
    /// The picture is written as header, image data and area, in this fixed order.
    /// </summary>
    private void WriteImageShape(ShapeBase shape, byte[] img, SizeBounds area)
    {
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373556));
        WriteShapeHeader(shape);
        WriteImageData(shape, img);
        WriteArea(area);
        stream.WriteEndElement(StringTable.GetString(1247373556));
    }

    private void WriteShapeHeader(ShapeBase shape)
    {
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373542));
        WriteShapeName(shape, StringTable.GetString(1247388516));
        stream.WriteStartElement(StringTable.GetString(1247373524));
        stream.WriteElement(StringTable.GetString(1247373497), new object[] { StringTable.GetString(1247603647), StringTable.GetString(1247029289) });
        stream.WriteEndElement(StringTable.GetString(1247373524));
        stream.WriteEndElement(StringTable.GetString(1247373542));
    }

    /// <summary>
    /// The counter is incremented before use, so ids start at 1 and rise across pictures and
    /// objects alike for this instance. A shape with no name gets the prefix, a separator and the
    /// id; for example, the third call on an unnamed shape yields prefix + separator + "3".
    /// </summary>
    private void WriteShapeName(ShapeBase shp, string prefix)
    {
        shapeNameCounter++;
        string shpName = shp.Name;
        if (!StringHelper.HasChars(shpName))
            shpName = prefix + StringTable.GetString(1247032340) + shapeNameCounter.ToString();
        context.CurrentWriter().WriteElement(StringTable.GetString(1247373480), new object[] { StringTable.GetString(1247139446), shapeNameCounter.ToString(), StringTable.GetString(1247144043), shpName });
    }

    /// <summary>
    /// The image bytes go to context.RegisterMedia, and only the string it returns is written, as
    /// an attribute after the one that carries the relationships namespace.
    /// </summary>
    private void WriteImageData(ShapeBase shp, byte[] imgBytes)
    {
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373464));
        stream.WriteStartElement(StringTable.GetString(1247586676));
        stream.WriteAttribute(StringTable.GetString(1247591340), XmlNamespaces.RelationshipsNamespace());

        string b64image = context.RegisterMedia(imgBytes, BlockKind3.Image);
        stream.WriteAttribute(StringTable.GetString(1247586663), b64image);

        WriteImageRect();

        stream.WriteEndElement(StringTable.GetString(1247586676));
        stream.WriteStartElement(StringTable.GetString(1247250717));
        stream.WriteEmptyElement(StringTable.GetString(1247373453));
        stream.WriteEndElement(StringTable.GetString(1247250717));
        stream.WriteEndElement(StringTable.GetString(1247373464));
    }

    private void WriteImageRect()
    {
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373436));
        stream.WriteStartElement(StringTable.GetString(1247585761));
        stream.WriteAttribute(StringTable.GetString(1247170406), StringTable.GetString(1247595383));
        stream.WriteElement(StringTable.GetString(1247373421), new object[] { StringTable.GetString(1247592220), StringTable.GetString(1247592204), StringTable.GetString(1247260259), StringTable.GetString(1247081335) });
        stream.WriteEndElement(StringTable.GetString(1247585761));
        stream.WriteEndElement(StringTable.GetString(1247373436));
    }

    /// <summary>
    /// Writes a fixed offset element, then the size through WriteSize, then a fixed trailing
    /// element; pictures and objects share it.
    /// </summary>
    private void WriteArea(SizeBounds area)
    {
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373399));
        stream.WriteStartElement(StringTable.GetString(1247585786));
        stream.WriteElement(StringTable.GetString(1247585781), new object[] { StringTable.GetString(1247031777), StringTable.GetString(1247081335), StringTable.GetString(1247022065), StringTable.GetString(1247081335) });
        WriteSize(area);
        stream.WriteEndElement(StringTable.GetString(1247585786));
        stream.WriteStartElement(StringTable.GetString(1247586447));
        stream.WriteAttribute(StringTable.GetString(1247248637), StringTable.GetString(1247208258));
        stream.WriteEmptyElement(StringTable.GetString(1247586430));
        stream.WriteEndElement(StringTable.GetString(1247586447));
        stream.WriteEndElement(StringTable.GetString(1247373399));
    }

    /// <summary>
    /// Writes an object element with two empty attributes, a header carrying the shape name and id,
    /// the area, and then the math content from the block's node.
    /// </summary>
    private void WriteOleObject(RevisionBlock revInfo, SizeBounds area)
    {
        ShapeBase shp = revInfo.GetShape();
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373376));
        stream.WriteAttribute(StringTable.GetString(1247655561), string.Empty);
        stream.WriteAttribute(StringTable.GetString(1247373363), string.Empty);
        stream.WriteStartElement(StringTable.GetString(1247373356));
        WriteShapeName(shp, StringTable.GetString(1247306738));
        stream.WriteElement(StringTable.GetString(1247373331), new object[] { StringTable.GetString(1247594747), StringTable.GetString(1247029289) });
        stream.WriteEndElement(StringTable.GetString(1247373356));

        WriteArea(area);
        WriteMathContent(revInfo);
        stream.WriteEndElement(StringTable.GetString(1247373376));
    }

    /// <summary>
    /// A Cell node contributes every descendant paragraph found by a deep search; any other node is
    /// cast to Paragraph, so a node of another type throws InvalidCastException.
    /// </summary>
    private void WriteMathContent(RevisionBlock revInfo)
    {
        var stream = context.CurrentWriter();
        stream.WriteStartElement(StringTable.GetString(1247373313));
        stream.WriteElement(StringTable.GetString(1247594047), new object[] { StringTable.GetString(1247595756), StringTable.GetString(1247081335), StringTable.GetString(1247595737), StringTable.GetString(1247081335),
                StringTable.GetString(1247595734), StringTable.GetString(1247081335), StringTable.GetString(1247595767), StringTable.GetString(1247081335), StringTable.GetString(1247595801),
                StringTable.GetString(1247081335), StringTable.GetString(1247596586), StringTable.GetString(1247024145) });

        ZenbeMex.CompositeNode revNode = revInfo.GetNode();
        if (revNode.NodeType == NodeType.Cell)
        {
            foreach (ZenbeMex.Paragraph par in revNode.GetChildNodes(NodeType.Paragraph, true))
                WriteParagraph(stream, par);
        }
        else
        {
            WriteParagraph(stream, (ZenbeMex.Paragraph)revNode);
        }
        stream.WriteEndElement(StringTable.GetString(1247373313));
    }

    private void WriteParagraph(SheetXmlWriter currWriter, ZenbeMex.Paragraph revPar)
    {
        currWriter.WriteStartElement(StringTable.GetString(1247584618));
        ZenbeMex.Math.OfficeMath math = revPar.GetSingleChild() as ZenbeMex.Math.OfficeMath;
        // The properties block is skipped only when the paragraph's single child is an OfficeMath
        // of type OMathPara; a null from GetSingleChild or any other child writes it.
        if (math == null || math.MathObjectType != MathObjectType.OMathPara)
        {
            currWriter.WriteStartElement(StringTable.GetString(1247584608));
            currWriter.WriteElement(StringTable.GetString(1247585859), new object[] { StringTable.GetString(1247260259), StringTable.GetString(1247375344) });
            currWriter.WriteElement(StringTable.GetString(1247585954), new object[] { StringTable.GetString(1247194456), StringTable.GetString(1247032340) });
            currWriter.WriteEndElement(StringTable.GetString(1247584608));
        }
        WriteListLabel(revPar);
        bool wInRun = false;
        // Consecutive OfficeMath children share one wrapper, which opens before the first math
        // node of a run and closes before the next non-math node. For children Run, Math, Math,
        // Run, the wrapper surrounds just the two Math nodes.
        for (ZenbeMex.Node runs = revPar.FirstChild; runs != null; runs = runs.NextSibling)
        {
            if ((runs.NodeType == NodeType.OfficeMath) != wInRun)
            {
                if (wInRun)
                {
                    currWriter.WriteEndElement(StringTable.GetString(1247584530));
                }
                else
                {
                    currWriter.WriteStartElement(StringTable.GetString(1247584530));
                    currWriter.WriteAttribute(StringTable.GetString(1247592220), StringTable.GetString(1247592204));
                    NamespaceRegistry namespaces = new NamespaceRegistry(false);
                    currWriter.WriteAttribute(StringTable.GetString(1247584526), namespaces.MathName());
                }
                wInRun = !wInRun;
            }
            WriteNode(runs);
        }
        // Closes a wrapper that is still open when the paragraph ends on a math node.
        if (wInRun)
        {
            currWriter.WriteEndElement(StringTable.GetString(1247584530));
        }
        currWriter.WriteEndElement(StringTable.GetString(1247584618));
    }

    /// <summary>
    /// Nothing is written unless the paragraph is a list item whose list formatting is not removed
    /// and whose label exists.
    /// </summary>
    private void WriteListLabel(ZenbeMex.Paragraph eq)
    {
        ZenbeMex.Lists.ListLabel listLabel = eq.ListLabel;
        if (!eq.IsListItem || eq.GetListFormatData().IsRemoved() || !listLabel.HasLabel())
            return;

        var labelProps = listLabel.GetLabelRunProperties(true, ContentKey.None);
        WriteRun(StringTable.GetString(1247024265), RunPropertyConverter.Convert(labelProps, GetTheme()), listLabel.LabelString);

        string numSuffix = ListLabelHelper.GetSuffix(listLabel);
        if (!StringHelper.HasChars(numSuffix))
            return;

        // The suffix takes the properties of the first Inline reached in pre-order from the first
        // leaf; when there is no Inline, the paragraph's break properties are used.
        ZenbeMex.Node suffixRun = eq.GetFirstLeaf();
        while (suffixRun != null && !(suffixRun is ZenbeMex.Inline))
        {
            suffixRun = suffixRun.NextPreOrder();
        }

        labelProps = suffixRun != null
                ? ((ZenbeMex.Inline)suffixRun).GetRunProperties(ContentKey.None)
                : eq.GetBreakRunProperties(ContentKey.None);
        WriteRun(StringTable.GetString(1247024265), RunPropertyConverter.Convert(labelProps, GetTheme()), numSuffix);
    }

    /// <summary>
    /// The order start, children, then end-and-flush keeps the child runs inside the math object.
    /// </summary>
    private void WriteOfficeMath(ZenbeMex.Math.OfficeMath eq)
    {
        MathTextWriter.WriteMathObject(eq.GetMathObject(), GetRunProperties(eq), context);
        WriteChildren(eq);
        MathTextWriter.WriteEndAndFlush(context.CurrentWriter());
    }

    /// <summary>
    /// Resolves the host's properties with ContentKey.None and converts them against the document
    /// theme.
    /// </summary>
    private BorderSet6 GetRunProperties(IParagraphHost eqRun)
    {
        return RunPropertyConverter.Convert(eqRun.ResolveParagraph(ContentKey.None), GetTheme());
    }

    private void WriteChildren(ZenbeMex.CompositeNode eq)
    {
        for (ZenbeMex.Node child = eq.FirstChild; child != null; child = child.NextSibling)
            WriteNode(child);
    }

    private void WriteNode(ZenbeMex.Node node)
    {
        // Tracing isInField: outside any field the count is 0, so false. In a field's code the
        // count is 1 and the flag false, so true; in its result the count is 1 and the flag true,
        // so false. In any nested field the count is 2 or more, so true.
        bool isInField = fieldStarts.Count > (afterFieldSeparator ? 1 : 0);
        switch (node.NodeType)
        {
            case NodeType.Run:
            case NodeType.SpecialChar:
                // Runs and special chars inside field code or nested fields are dropped.
                if (!isInField)
                    WriteInline((ZenbeMex.Inline)node);
                break;

            case NodeType.OfficeMath:
                // Inside a field a math node is not written, but its children are still walked, so
                // field markers within it still push and pop the stacks.
                if (isInField)
                    WriteChildren((ZenbeMex.CompositeNode)node);
                else
                    WriteOfficeMath((ZenbeMex.Math.OfficeMath)node);
                break;

            case NodeType.FieldStart:
                fieldStarts.Push((FieldStart)node);
                // The flag is saved for the enclosing level on every start and restored on the
                // matching end.
                separatorStates.Push(afterFieldSeparator);
                afterFieldSeparator = false;
                break;

            case NodeType.FieldSeparator:
                afterFieldSeparator = true;
                break;

            case NodeType.FieldEnd:
                // An end with no matching start makes Stack.Pop throw InvalidOperationException.
                fieldStarts.Pop();
                afterFieldSeparator = separatorStates.Pop();
                break;

            default:
                // Other composite nodes are walked for their children; other leaf nodes produce no
                // output.
                if (node.IsComposite)
                    WriteChildren((ZenbeMex.CompositeNode)node);
                break;
        }
    }

    /// <summary>
    /// Direct children of a paragraph use one run tag, and inlines nested deeper use the other.
    /// </summary>
    private void WriteInline(ZenbeMex.Inline inl)
    {
        string wordmlRun = inl.ParentNode.NodeType == NodeType.Paragraph ? StringTable.GetString(1247024265) : StringTable.GetString(1247024201);
        BorderSet6 eqRunProps = GetRunProperties(inl);
        string txt = inl.GetText();
        WriteRun(wordmlRun, eqRunProps, txt);
    }

    /// <summary>
    /// The run and text tags are runTag plus fixed suffixes, and the properties are written between
    /// them.
    /// </summary>
    private void WriteRun(string runTag, BorderSet6 props, string txt)
    {
        SheetXmlWriter stream = context.CurrentWriter();
        stream.WriteStartElement(runTag + StringTable.GetString(1247375340));
        DocumentWriter3.WriteParagraphProperties(StringTable.GetString(1247584574), props, context);
        stream.WriteStartElement(runTag + StringTable.GetString(1247375323));
        if (StringHelper.HasChars(txt))
        {
            // Text that starts or ends with a space or control char (code at most 32) gets an
            // extra attribute on the text element; text with no characters skips this check but is
            // still passed to WriteText.
            if (txt[0] <= ' ' || txt[txt.Length - 1] <= ' ')
                stream.WriteAttribute(StringTable.GetString(1247190620), StringTable.GetString(1247190604));
        }
        stream.WriteText(txt);
        stream.WriteEndElement(runTag + StringTable.GetString(1247375323));
        stream.WriteEndElement(runTag + StringTable.GetString(1247375340));
    }

    /// <summary>
    /// The counter is incremented before formatting, so the first math part is numbered 1; the
    /// method returns what WriteTempPart returns.
    /// </summary>
    private string BeginMathPart()
    {
        mathPartCounter++;
        string glue = string.Format(StringTable.GetString(1247375314), mathPartCounter);
        return context.WriteTempPart(glue, StringTable.GetString(1247375281), StringTable.GetString(1247375217));
    }

    /// <summary>
    /// Works like BeginMathPart with its own counter and strings, so math parts and shape parts are
    /// numbered independently.
    /// </summary>
    private string BeginShapePart()
    {
        shapePartCounter++;
        string glue = string.Format(StringTable.GetString(1247375143), shapePartCounter);
        return context.WriteTempPart(glue, StringTable.GetString(1247375099),
            StringTable.GetString(1247375044));
    }

    private ZenbeMex.Themes.Theme GetTheme()
    {
        return context.GetDocument().Theme;
    }

    private readonly WriteContext context;
    private int mathPartCounter;
    private int shapePartCounter;
    private int shapeNameCounter;
    /// <summary>
    /// True once the innermost open field's separator has been seen; it is saved and restored
    /// through separatorStates.
    /// </summary>
    private bool afterFieldSeparator;

    /// <summary>
    /// fieldStarts and separatorStates are pushed and popped together, one entry per open field.
    /// </summary>
    private readonly System.Collections.Generic.Stack<FieldStart> fieldStarts = new System.Collections.Generic.Stack<FieldStart>();
    private readonly System.Collections.Generic.Stack<bool> separatorStates = new System.Collections.Generic.Stack<bool>();
}
