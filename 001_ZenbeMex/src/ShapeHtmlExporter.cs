/*
 * Writes drawing and VML parts of a spreadsheet sheet through an XlsxSheetWriter. WriteItems
 * creates a drawing part and writes one anchor per ShapeLayout2: a text shape built from the
 * item's paragraph, or from every paragraph of its cell, when it has a parent node, and otherwise
 * a picture made from the item's PNG bytes. WriteShapeList creates a VML part and writes each
 * shape through VmlShapeWriter, first turning shapes into PNG image shapes where needed. Both
 * methods take the current writer right after creating their part and call PopWriter when done.
 * Counters for part numbers and drawing ids, together with the field-tracking stacks, live on the
 * instance and persist across calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using ZenbeMex.Themes;

/// <summary>
/// Writes shapes and paragraphs with Office Math as drawing parts of a spreadsheet.
/// </summary>
internal sealed class ShapeHtmlExporter
{
    internal ShapeHtmlExporter(XlsxSheetWriter visitor)
    {
        sheetWriter = visitor;
    }

    /// <summary>
    /// Writes the specified items into a new drawing part and returns its relation id.
    /// </summary>
    internal string WriteItems(IEnumerable<ShapeLayout2> converters)
    {
        // The part is created first, because the writer read on the next line is used for all of
        // this part's content.
        string parentID = this.CreateDrawingPart();

        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsf(StringTable2.Lookup(-2076683752));
        writer.efsh(StringTable2.Lookup(-2076683767), ContentTypes.bgna());
        writer.efsh(StringTable2.Lookup(-2076319668), ContentTypes.bgnb());

        foreach (ShapeLayout2 converter in converters)
        {
            // Items with a parent node become text shapes with paragraph content; the rest become
            // pictures using the image data and content size the item already carries, such as
            // those set by PrepareItemImage.
            if (converter.HasParentNode())
                this.WriteParentAnchor(converter);
            else
                this.WriteImageAnchor(converter);
        }

        writer.efsf();

        sheetWriter.PopWriter();

        return parentID;
    }

    /// <summary>
    /// Writes the specified shapes into a new VML part and returns its relation id.
    /// </summary>
    internal string WriteShapeList(List<ShapeRecord2> shapes)
    {
        string parentID = CreateVmlPart();
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.eycu(false);
        writer.efsg(StringTable2.Lookup(-2076895158));
        writer.efsh(StringTable2.Lookup(-2076263064), StringTable2.Lookup(-2076985880));
        writer.efsh(StringTable2.Lookup(-2076260293), StringTable2.Lookup(-2076986356));
        writer.efsh(StringTable2.Lookup(-2076708060), StringTable2.Lookup(-2076683719));

        this.WriteShapeLayoutHeader();

        foreach (ShapeRecord2 shape in shapes)
        {
            ShapeBase sourceShape = shape.GetShape();

            // Any non-image shape, and any image shape whose fepd() entry 4102 is null, is
            // rendered to a new PNG image shape; an image shape with that entry set is written as
            // it is.
            ShapeBase renderShape = sourceShape.ShapeType != ShapeType.Image || sourceShape.fepd()[4102] == null
                ? CreateBitmapShape(sourceShape)
                : sourceShape;

            // The link name is set on the rendered shape only for this write, and the finally
            // block puts back the value read from the source shape. When the rendered shape is the
            // source itself, this leaves it unchanged even if writing throws.
            string oldParentID = sourceShape.feqf().asar();

            try
            {
                renderShape.feqf().asah(shape.GetLinkName());
                VmlShapeWriter.dbte(renderShape, writer, sheetWriter);
                writer.efsg();
            }
            finally
            {
                renderShape.feqf().asah(oldParentID);
            }
        }

        writer.efsf();

        sheetWriter.PopWriter();

        return parentID;
    }

    private static ShapeBase CreateBitmapShape(ShapeBase sourceShape)
    {
        /*
         * When a shape contains a vector image, it is more efficient and convenient in case of bitmap output
         * to save the shape to PNG/JPEG, instead of using the original image. Images are converted here to PNG.
         * */
        byte[] originalBits = RenderToPng(sourceShape);
        // The new image shape belongs to the same document as the source, and only its size and
        // image bytes are filled in below.
        ShapeBase result = new ZenbeMex.Drawing.Shape(sourceShape.Document, ShapeType.Image);

        /* In some cases, when shape width and height are not set, they are undefined (NaN), 
         * and when setting the bounds below, an exception is raised. Moreover undefined shape width and height 
         * make the shape be rendered rather small. Therefore they are calculated from the rendered image. */
        if (IsAutoFit(sourceShape) || MathUtil.efpr(sourceShape.Width) || MathUtil.efpr(sourceShape.Height))
        {
            Bitmap2 imageInfo = new Bitmap2(originalBits);
            double imageWidth = UnitConverter.dprd((double)imageInfo.cbow());
            double imageHeight = UnitConverter.dprd((double)imageInfo.cbox());
            // Size comes from the PNG's pixel width and height converted by UnitConverter.dprd, so
            // a rendered image always yields finite values here.
            result.femx(imageWidth, imageHeight);
        }
        else
            result.femx(sourceShape.Width, sourceShape.Height);

        ((ZenbeMex.Drawing.Shape)result).ImageData.ImageBytes = originalBits;

        return result;
    }

    private void WriteShapeLayoutHeader()
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsg(StringTable2.Lookup(-2076288834));
        writer.efsh(StringTable2.Lookup(-2076667005), StringTable2.Lookup(-2076393688));
        writer.cmuy(StringTable2.Lookup(-2076683692), new object[] { StringTable2.Lookup(-2076667005), StringTable2.Lookup(-2076393688), StringTable2.Lookup(-2076845571), StringTable2.Lookup(-2076898735) });
        writer.efsh(StringTable2.Lookup(-2076288834));
    }

    /// <summary>
    /// Renders the shape of the specified item into a bitmap and updates the item's image and size accordingly.
    /// </summary>
    internal static void PrepareItemImage(ShapeLayout2 chart)
    {
        // Rendering, storing the bytes and setting the size must happen together, because the
        // content size is measured from these same bytes.
        byte[] sourceBytes = RenderToPng(chart.GetShape());
        chart.SetImageData(sourceBytes);
        chart.SetContentSize(GetImageSize(chart, sourceBytes));
    }

    private static byte[] RenderToPng(ShapeBase sourceShape)
    {
        ShapeRenderer renderer = sourceShape.GetShapeRenderer();
        ImageSaveOptions options = new ImageSaveOptions(SaveFormat.Png);

        // Disposal in the finally block releases the stream even when rendering or reading fails.
        MemoryStream renderStream = new MemoryStream();

        try
        {
            // Save as PNG in order to save all metafiles as bitmaps.
            renderer.Save(renderStream, options);
            // After Save the position is at the end of the stream; rewinding lets the read start
            // at the first rendered byte.
            renderStream.Position = 0;

            return StreamUtil.ReadAllBytes(renderStream);
        }
        finally
        {
            renderStream.Dispose();
        }
    }

    private void WriteImageAnchor(ShapeLayout2 comparison)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsg(StringTable2.Lookup(-2076683706));

        // The top and left of the item give the anchor's row and column, while reserved space and
        // spacing give the row and column offsets.
        WriteFromMarker(comparison.GetTop(), comparison.GetLeft(), comparison.GetReservedSpace(), comparison.GetSpacing());
        WriteExtent(comparison.GetContentSize());
        WritePicture(comparison.GetShape(), comparison.GetImageData(), comparison.GetContentSize());

        writer.efsk(StringTable2.Lookup(-2076683666));
        writer.efsh(StringTable2.Lookup(-2076683706));
    }

    private void WriteParentAnchor(ShapeLayout2 comparison)
    {
        ShapeBase shape = comparison.GetShape();
        // The extent is the shape's own size times the item's scale; for example a 100 by 50 shape
        // at scale 2 gives 200 by 100. The same size goes to both the anchor extent and the shape
        // properties.
        Dimensions3 newSize = new Dimensions3(shape.Width * comparison.GetScale(), shape.Height * comparison.GetScale());

        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsg(StringTable2.Lookup(-2076683706));

        WriteFromMarker(comparison.GetTop(), comparison.GetLeft(), comparison.GetReservedSpace(), comparison.GetSpacing());
        WriteExtent(newSize);
        WriteTextShape(comparison, newSize);

        writer.efsk(StringTable2.Lookup(-2076683666));
        writer.efsh(StringTable2.Lookup(-2076683706));
    }

    private static Dimensions3 GetImageSize(ShapeLayout2 comparison, byte[] imageBytes)
    {
        Bitmap2 imageInfo = new Bitmap2(imageBytes);

        // Pixel dimensions are converted first and then multiplied by the scale, so a scale of 0.5
        // halves both sides of the reported content size.
        double width = UnitConverter.dprd((double)imageInfo.cbow()) * comparison.GetScale();
        double height = UnitConverter.dprd((double)imageInfo.cbox()) * comparison.GetScale();

        return new Dimensions3(width, height);
    }

    private static bool IsAutoFit(ShapeBase shape)
    {
        // A shape for which feoh() is false is never treated as auto fit, whatever its markup
        // language.
        if (!shape.feoh())
            return false;

        switch (shape.MarkupLanguage)
        {
            case ShapeMarkupLanguage.Dml:
                // For DrawingML, auto fit means the value reached through feqj().axso().eypk() is
                // an AutoFitMarker; a null feqj() gives false.
                return shape.feqj() != null && shape.feqj().axso().eypk() is AutoFitMarker;

            // For VML the shape must be a Shape whose fefn() is true; any other type gives false.
            case ShapeMarkupLanguage.Vml:
                Shape vmlShape = shape as Shape;
                return vmlShape != null && vmlShape.fefn();

            default:
                // Any other markup language throws InvalidOperationException, and the exception
                // travels out through CreateBitmapShape.
                throw new System.InvalidOperationException();
        }
    }

    private void WriteFromMarker(int row, int column, double rowOffset, double columnOffset)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsg(StringTable2.Lookup(-2076683631));

        // Offsets pass through UnitConverter.dprz, while row and column indexes are written as
        // they are.
        writer.efsf(StringTable2.Lookup(-2076683646), column);
        writer.efsf(StringTable2.Lookup(-2076683588), UnitConverter.dprz(columnOffset));
        writer.efsf(StringTable2.Lookup(-2076683613), row);
        writer.efsf(StringTable2.Lookup(-2076683555), UnitConverter.dprz(rowOffset));

        writer.efsh(StringTable2.Lookup(-2076683631));
    }

    private void WriteExtent(Dimensions3 size)
    {
        sheetWriter.CurrentWriter().cmuy(StringTable2.Lookup(-2076683572), new object[]
        {
            StringTable2.Lookup(-2076717929), UnitConverter.dprz(size.cpwf()),
            StringTable2.Lookup(-2076717938), UnitConverter.dprz(size.cpwg())
        });
    }

    private void WritePicture(ShapeBase image, byte[] imageBytes, Dimensions3 size)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsg(StringTable2.Lookup(-2076683522));

        // Non-visual properties are written before the fill and shape properties, so the drawing
        // id counter advances once for each picture.
        this.WritePictureNonVisualProperties(image);

        this.WriteBlipFill(image, imageBytes);
        this.WriteShapeProperties(size);

        writer.efsh(StringTable2.Lookup(-2076683522));
    }

    private void WritePictureNonVisualProperties(ShapeBase image)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();

        writer.efsg(StringTable2.Lookup(-2076683544));
        this.WriteNonVisualDrawingProperties(image, StringTable2.Lookup(-2076669842));

        writer.efsg(StringTable2.Lookup(-2076682978));
        writer.cmuy(StringTable2.Lookup(-2076683005), new object[] { StringTable2.Lookup(-2076323101), StringTable2.Lookup(-2076898735) });
        writer.efsh(StringTable2.Lookup(-2076682978));

        writer.efsh(StringTable2.Lookup(-2076683544));
    }

    private void WriteNonVisualDrawingProperties(ShapeBase shape, string defaultName)
    {
        // The counter is incremented before use, so the first id is 1. Pictures and text shapes
        // share this counter, so ids stay unique across the whole exporter instance.
        _wmrtcCounter++;
        string name = shape.Name;
        // A shape without a valid name gets the caller's default name plus a separator and the id;
        // for example with id 3 the name ends in the separator followed by 3.
        if (!StringHelper.IsValid(name))
            name = defaultName + StringTable2.Lookup(-2076895500) + _wmrtcCounter.ToString();

        sheetWriter.CurrentWriter().cmuy(StringTable2.Lookup(-2076682958), new object[]
        {
            StringTable2.Lookup(-2076903949), _wmrtcCounter.ToString(),
            StringTable2.Lookup(-2076914704), name
        });
    }

    private void WriteBlipFill(ShapeBase shape, byte[] imageBytes)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsg(StringTable2.Lookup(-2076682974));

        writer.efsg(StringTable2.Lookup(-2076338344));
        writer.cmvb(StringTable2.Lookup(-2076318448), ContentTypes.bgmr());

        // The bytes are always registered as PNG, matching RenderToPng, and the name the sheet
        // writer returns is written as an attribute.
        string filaName = sheetWriter.RegisterImage(imageBytes, ImageFormat3.Png);
        writer.cmvb(StringTable2.Lookup(-2076338357), filaName);

        this.WriteBlipExtensions();

        writer.efsh(StringTable2.Lookup(-2076338344));

        writer.efsg(StringTable2.Lookup(-2076789059));
        writer.efsk(StringTable2.Lookup(-2076682921));
        writer.efsh(StringTable2.Lookup(-2076789059));

        writer.efsh(StringTable2.Lookup(-2076682974));
    }

    private void WriteBlipExtensions()
    {
        ReportWriter writer = sheetWriter.CurrentWriter();
        writer.efsg(StringTable2.Lookup(-2076682938));
        writer.efsg(StringTable2.Lookup(-2076344107));
        writer.cmvb(StringTable2.Lookup(-2076743479), StringTable2.Lookup(-2076314277));
        writer.cmuy(StringTable2.Lookup(-2076682889), new object[] { StringTable2.Lookup(-2076337792), StringTable2.Lookup(-2076337744), StringTable2.Lookup(-2076800189), StringTable2.Lookup(-2076847721) });

        writer.efsh(StringTable2.Lookup(-2076344107));
        writer.efsh(StringTable2.Lookup(-2076682938));
    }

    private void WriteShapeProperties(Dimensions3 size)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();

        writer.efsg(StringTable2.Lookup(-2076682855));
        writer.efsg(StringTable2.Lookup(-2076344146));
        writer.cmuy(StringTable2.Lookup(-2076344103), new object[]
        {
            StringTable2.Lookup(-2076896511), StringTable2.Lookup(-2076847721),
            StringTable2.Lookup(-2076887426), StringTable2.Lookup(-2076847721)
        });
        // The shape properties repeat the same extent the anchor wrote, so the two sizes agree.
        this.WriteExtent(size);
        writer.efsh(StringTable2.Lookup(-2076344146));

        writer.efsg(StringTable2.Lookup(-2076338637));
        writer.cmvb(StringTable2.Lookup(-2076791075), StringTable2.Lookup(-2076717074));
        writer.efsk(StringTable2.Lookup(-2076338654));
        writer.efsh(StringTable2.Lookup(-2076338637));
        writer.efsh(StringTable2.Lookup(-2076682855));
    }

    private void WriteTextShape(ShapeLayout2 comparison, Dimensions3 size)
    {
        ShapeBase image = comparison.GetShape();

        ReportWriter writer = sheetWriter.CurrentWriter();

        writer.efsg(StringTable2.Lookup(-2076682870));

        // Two attributes are written with empty values before the non-visual properties.
        writer.cmvb(StringTable2.Lookup(-2076405699), System.String.Empty);
        writer.cmvb(StringTable2.Lookup(-2076682875), System.String.Empty);

        writer.efsg(StringTable2.Lookup(-2076682826));
        this.WriteNonVisualDrawingProperties(image, StringTable2.Lookup(-2076620348));
        writer.cmuy(StringTable2.Lookup(-2076682843), new object[] { StringTable2.Lookup(-2076313681), StringTable2.Lookup(-2076898735) });
        writer.efsh(StringTable2.Lookup(-2076682826));

        this.WriteShapeProperties(size);

        this.WriteTextBody(comparison);

        writer.efsh(StringTable2.Lookup(-2076682870));
    }

    private void WriteTextBody(ShapeLayout2 comparison)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();

        writer.efsg(StringTable2.Lookup(-2076682805));
        writer.cmuy(StringTable2.Lookup(-2076319645), new object[]
        {
            StringTable2.Lookup(-2076316720), StringTable2.Lookup(-2076847721),
            StringTable2.Lookup(-2076316723), StringTable2.Lookup(-2076847721),
            StringTable2.Lookup(-2076316678), StringTable2.Lookup(-2076847721),
            StringTable2.Lookup(-2076316709), StringTable2.Lookup(-2076847721),
            StringTable2.Lookup(-2076316787), StringTable2.Lookup(-2076847721),
            StringTable2.Lookup(-2076311906), StringTable2.Lookup(-2076887458)
        });

        CompositeNode range = comparison.GetParentNode();
        // For a cell, every descendant paragraph is written in document order, because the deep
        // flag is true. Any other parent node is cast to Paragraph, so a parent of another type
        // throws InvalidCastException.
        if (range.NodeType == NodeType.Cell)
        {
            foreach (Paragraph paragraph in range.GetChildNodes(NodeType.Paragraph, true))
                this.WriteParagraph(writer, paragraph);
        }
        else
        {
            this.WriteParagraph(writer, (Paragraph)range);
        }

        writer.efsh(StringTable2.Lookup(-2076682805));
    }

    private void WriteParagraph(ReportWriter writer, Paragraph paragraph)
    {
        writer.efsg(StringTable2.Lookup(-2076340386));

        OfficeMath officeMath = paragraph.fcog() as OfficeMath;

        // A paragraph properties element is written unless fcog() is an OfficeMath of type
        // OMathPara.
        if (officeMath == null || officeMath.MathObjectType != MathObjectType.OMathPara)
        {
            writer.efsg(StringTable2.Lookup(-2076340396));
            writer.cmuy(StringTable2.Lookup(-2076344201), new object[] { StringTable2.Lookup(-2076800189), StringTable2.Lookup(-2076682758) });
            writer.cmuy(StringTable2.Lookup(-2076344298), new object[] { StringTable2.Lookup(-2076734781), StringTable2.Lookup(-2076895500) });
            writer.efsh(StringTable2.Lookup(-2076340396));
        }

        this.WriteListLabel(paragraph);

        // Tracks whether a wrapper element is open, so each unbroken sequence of adjacent
        // OfficeMath nodes shares one wrapper. For example the children Run, Math, Math, Run open
        // the wrapper before the first Math and close it before the last Run.
        bool isRunOpen = false;

        for (Node node = paragraph.FirstChild; node != null; node = node.NextSibling)
        {
            bool isMathNode = node.NodeType == NodeType.OfficeMath;
            // The state changes only at a border between math and non-math nodes: entering math
            // opens the wrapper and declares the math namespace, and leaving math closes it.
            if (isRunOpen != isMathNode)
            {
                if (isRunOpen)
                {
                    writer.efsh(StringTable2.Lookup(-2076340346));
                }
                else
                {
                    writer.efsg(StringTable2.Lookup(-2076340346));
                    writer.cmvb(StringTable2.Lookup(-2076337792), StringTable2.Lookup(-2076337744));
                    NamespaceRegistry options = new NamespaceRegistry(false);
                    writer.cmvb(StringTable2.Lookup(-2076340302), options.GetMathNamespace());
                }

                isRunOpen = !isRunOpen;
            }

            this.WriteNode(node);
        }

        // A paragraph that ends with math still has its wrapper open after the loop, so it is
        // closed here before the paragraph element.
        if (isRunOpen)
            writer.efsh(StringTable2.Lookup(-2076340346));

        writer.efsh(StringTable2.Lookup(-2076340386));
    }

    /// <summary>
    /// Writes the list label of the specified paragraph as runs.
    /// </summary>
    private void WriteListLabel(Paragraph paragraph)
    {
        ListLabel label = paragraph.ListLabel;

        // The label is skipped for paragraphs that are not list items, when fhgg().fggu() is true,
        // or when the label's fgeu() is false.
        if (!paragraph.IsListItem || paragraph.fhgg().fggu() || !label.fgeu())
            return;

        FontProperties labelRun = label.fges(true, FontSlot.Default);
        // The label string is written with the label's own font properties mapped through the
        // document theme.
        this.WriteRun(StringTable2.Lookup(-2076887082), StylePropertyMapper.ApplyProperties(labelRun, GetTheme()), label.LabelString);

        string labelString = ListLabelHelper2.LabelText(label);

        if (StringHelper.IsValid(labelString))
        {
            // The second run takes the font of the Inline reached by walking from fcoc() with
            // fgze(). If no Inline is found, it falls back to the paragraph's fheo() properties.
            Node node = paragraph.fcoc();
            while (node != null && !(node is Inline))
                node = node.fgze();

            labelRun = node != null ? ((Inline)node).ffyh(FontSlot.Default) : paragraph.fheo(FontSlot.Default);

            this.WriteRun(StringTable2.Lookup(-2076887082), StylePropertyMapper.ApplyProperties(labelRun, GetTheme()), labelString);
        }
    }

    private void WriteOfficeMath(OfficeMath officeMath)
    {
        // The math object's children are written between the two ContentWriter.asyz calls; the
        // first call gets the value of fgyi() and the math object's text format.
        ContentWriter.asyz(officeMath.fgyi(), this.GetTextFormat(officeMath), (IWarningSink)sheetWriter);
        this.WriteChildren((CompositeNode)officeMath);
        ContentWriter.asyz(sheetWriter.CurrentWriter());
    }

    private TextFormat GetTextFormat(IParagraphSource source)
    {
        FontProperties runProperties = source.abzf(FontSlot.Default);
        return StylePropertyMapper.ApplyProperties(runProperties, GetTheme());
    }

    private void WriteChildren(CompositeNode composite)
    {
        for (Node node = composite.FirstChild; node != null; node = node.NextSibling)
            this.WriteNode(node);
    }

    private void WriteNode(Node node)
    {
        // Output is allowed only when no field is open, or when exactly one field is open and its
        // separator has been passed. So field codes are dropped and a top-level field's result is
        // kept; with two nested fields open nothing is written, because the count 2 exceeds 1.
        bool insideField = _fieldStack.Count > (_afterSeparator ? 1 : 0);

        switch (node.NodeType)
        {
            case NodeType.OfficeMath:
                if (!insideField)
                    this.WriteOfficeMath((OfficeMath)node);
                else
                    this.WriteChildren((CompositeNode)node);
                break;

            case NodeType.Run:
            case NodeType.SpecialChar:
                if (!insideField)
                    this.WriteInline((Inline)node);
                break;

            case NodeType.FieldStart:
                // The outer field's separator state is saved and reset, so a nested field starts
                // in its code part. FieldEnd restores the saved state when the field closes.
                _fieldStack.Push((FieldStart)node);
                _separatorStates.Push(_afterSeparator);
                _afterSeparator = false;
                break;

            case NodeType.FieldSeparator:
                _afterSeparator = true;
                break;

            case NodeType.FieldEnd:
                _fieldStack.Pop();
                _afterSeparator = _separatorStates.Pop();
                break;

            case NodeType.FormField:
            default:
                // Composite nodes of any other type, form fields included, are walked for their
                // children; non-composite nodes of other types produce no output.
                if (node.IsComposite)
                    this.WriteChildren((CompositeNode)node);
                break;
        }
    }

    private void WriteInline(Inline node)
    {
        // Runs directly under a paragraph get one tag prefix, and runs nested in other nodes, such
        // as math, get the other.
        string tagName = node.ParentNode.NodeType == NodeType.Paragraph ? StringTable2.Lookup(-2076887082) : StringTable2.Lookup(-2076887530);
        TextFormat style = this.GetTextFormat(node);
        string text = node.GetText();

        this.WriteRun(tagName, style, text);
    }

    private void WriteRun(string tagName, TextFormat style, string text)
    {
        ReportWriter writer = sheetWriter.CurrentWriter();

        // The tag prefix is joined with fixed suffixes, so the run element and its text element
        // are both named after the caller's tag.
        writer.efsg(tagName + StringTable2.Lookup(-2076682762));
        NodeSerializer.WriteParagraphProperties(StringTable2.Lookup(-2076340382), style, sheetWriter);
        writer.efsg(tagName + StringTable2.Lookup(-2076682771));

        if (StringHelper.IsValid(text))
        {
            // When the text starts or ends with a character at or below a space, for example " a"
            // or "a\t", an extra attribute is written on the text element; "a b" does not need it.
            // The IsValid check guards these index reads.
            if (text[0] <= ' ' || text[text.Length - 1] <= ' ')
            {
                writer.cmvb(StringTable2.Lookup(-2076722233), StringTable2.Lookup(-2076722185));
            }
        }

        writer.efsl(text);

        writer.efsh(tagName + StringTable2.Lookup(-2076682771));
        writer.efsh(tagName + StringTable2.Lookup(-2076682762));
    }

    private string CreateDrawingPart()
    {
        // The counter is incremented before formatting, so the first drawing part is numbered 1.
        // VML parts use a separate counter.
        _parentIDCounter++;
        string parentName = System.String.Format(StringTable2.Lookup(-2076682780), _parentIDCounter);

        return sheetWriter.ResolveRelation(parentName, StringTable2.Lookup(-2076683205), StringTable2.Lookup(-2076683141));
    }

    private string CreateVmlPart()
    {
        _shapeIDCounter++;
        string parentName = System.String.Format(StringTable2.Lookup(-2076683095), _shapeIDCounter);

        return sheetWriter.ResolveRelation(parentName, StringTable2.Lookup(-2076683059), StringTable2.Lookup(-2076682482));
    }

    /// <summary>
    /// Run and label formats are mapped through the theme of the sheet writer's document.
    /// </summary>
    private Theme GetTheme()
    {
        return sheetWriter.GetDocument().Theme;
    }

    private readonly XlsxSheetWriter sheetWriter;
    private int _parentIDCounter;
    private int _shapeIDCounter;
    private int _wmrtcCounter;
    private bool _afterSeparator;
    private readonly Stack<FieldStart> _fieldStack = new Stack<FieldStart>();
    private readonly Stack<bool> _separatorStates = new Stack<bool>();
}
