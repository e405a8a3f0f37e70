/*
 * Writes shapes into a binary document stream through WriterContext, choosing the output by shape
 * kind and placement. Inline shapes become either a bare shape record or a field around one: a
 * hyperlink field, an INCLUDEPICTURE field for linked images, or a LINK, EMBED or OCX field for
 * OLE content. Each shape record is written with a descriptor whose length is patched once the
 * shape data is in the stream. Floating shapes get a drawing anchor when they are top level, and
 * floating OLE content is written as an inline field inside a generated paragraph. Shapes with
 * child nodes receive a marker record and ids assigned along a linked chain.
 */
using System;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;

using ZenbeMex.Saving;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Tables;
using ZenbeMex.Lists;
using ZenbeMex.Layout;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Reporting;
using ZenbeMex.Markup;
using ZenbeMex.MathObjects;
using ZenbeMex;

/// <summary>
/// Writes shapes, pictures and embedded objects together with their fields.
/// </summary>
internal sealed class ShapeFieldWriter
{
    [ZenbeMex.XAttr.xzi]
    private readonly WriterContext context;
    /// <summary>
    /// Created once per writer from context.eqgb(). WriteDrawingAnchor uses it, and GetVisitor
    /// hands out the same instance.
    /// </summary>
    private readonly NodeVisitor4 visitor;

    internal ShapeFieldWriter(WriterContext context)
    {
        this.context = context;
        visitor = new NodeVisitor4(context.eqgb(), null);
    }

    /// <summary>
    /// Shared by all instances, and used for field characters and for shapes where fevn() is true.
    /// </summary>
    private static readonly RunFormat defaultRunFormat = new RunFormat();

    internal VisitorAction VisitGroupShape(GroupShape shape)
    {
        WriteShape(shape);
        return VisitorAction.Continue;
    }


    internal static VisitorAction ContinueVisit()
    {
        return VisitorAction.Continue;
    }

    internal VisitorAction VisitShape(Shape shape)
    {
        WriteShape(shape);
        // Only shapes with child nodes get a marker and ids. VisitShapeContent adds the matching
        // empty paragraph for the same shapes.
        if (shape.HasChildNodes)
            this.InsertShapeMarker(shape);
        return VisitorAction.Continue;
    }

    internal VisitorAction VisitShapeContent(Shape shape)
    {
        if (shape.HasChildNodes)
            WriteEmptyParagraph(shape);

        return VisitorAction.Continue;
    }

    private void InsertShapeMarker(ShapeBase shape)
    {
        context.eqfj(DrawingIdGenerator.cogf(context.eqga()));

        RecordState2 marker = new RecordState2();
        marker.Major = 1;
        marker.Offset = -1;
        marker.Length = shape.feva();
        // The id that eqfg returns for the marker record is also stored in the ShapeReference
        // written right after it.
        int id = context.eqfg(marker);

        ShapeReference separator = new ShapeReference();
        separator.ejeo = id;
        context.eqfg(separator);

        // Ids above 32767 also pass the text "DRAWING LIMIT!" to eqfg, and writing still goes on.
        if (id > 32767)
            context.eqfg("DRAWING LIMIT!");

        int shapeId = ShapeIdHelper.djiv(id);

        // When fevl() is true, the shape must be a Shape, and only its OleFormat receives the id.
        if (shape.fevl())
        {
            ((Shape) shape).OleFormat.feld(shapeId);
            return;
        }

        // Otherwise the id goes down the chain of shapes linked by fewd(), each shape taking the
        // next number, and a next id of 0 ends the chain. For example, starting at 5, a chain of
        // three shapes receives 5, 6 and 7.
        while (shape != null)
        {
            shape.fewc(shapeId++);
            int childId = shape.fewd();
            shape = (childId == 0) ? null : context.eqgc().bxcf[childId];
        }
    }

    private void WriteEmptyParagraph(Shape shape)
    {
        new Paragraph(shape.Document).Accept(context);
        context.eqfx();
    }

    private void WriteShape(ShapeBase shape)
    {
        if (shape.IsInline)
            WriteInlineShape(shape);
        else
            WriteFloatingShape(shape);
    }

    private void WriteInlineShape(ShapeBase shape)
    {
        switch (shape.ShapeType)
        {
            case ShapeType.OleObject:
            case ShapeType.Image:
                WriteObjectShape((Shape) shape);
                break;

            case ShapeType.OleControl:
                WriteOleField((Shape) shape);
                break;

            default:
                // Shapes where fevn() is true go through WriteObjectShape so a hyperlink field can
                // wrap them; there, types other than Image and OleObject still end up as a bare
                // record.
                if (shape.fevn())
                    WriteObjectShape((Shape) shape);
                else
                    WriteShapeRecord(shape);
                break;
        }
    }

    private void WriteObjectShape(Shape shape)
    {
        // We can have a hyperlink around the shape.
        if (shape.fevv())
        {
            // The field start, the field code from deer() and the eqfg(defaultRunFormat) call all
            // come before the shape; the matching end is written after it.
            context.eqfg(FieldType.FieldHyperlink, defaultRunFormat);

            HyperlinkField hyperlink =
                new HyperlinkField(shape.fevx(), shape.fevy(),
                    shape.ScreenTip, shape.Target, string.Empty, false);
            context.eqfg(hyperlink.deer(), defaultRunFormat);
            context.eqfg(defaultRunFormat);
        }

        if (shape.ShapeType == ShapeType.Image)
            WriteImage(shape);
        else if (shape.ShapeType == ShapeType.OleObject)
            WriteOleField(shape);
        else
            WriteShapeRecord((ShapeBase) shape);

        // fevv() is checked a second time, so it must give the same answer as before for the field
        // to be closed.
        if (shape.fevv())
            context.eqfg(FieldType.FieldHyperlink, defaultRunFormat, true);
    }

    private void WriteImage(Shape shape)
    {
        if (shape.ImageData.IsLink)
            WriteLinkedImage(shape);
        else
            WriteShapeRecord((ShapeBase) shape);
    }

    private void WriteLinkedImage(Shape shape)
    {
        // When eqgh() is true, only the shape record is written, with no INCLUDEPICTURE field
        // around it.
        if (context.eqgh() == false)
        {
            context.eqfg(FieldType.FieldIncludePicture, defaultRunFormat);

            string imageFieldStart =
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "INCLUDEPICTURE {0}",
                    DocumentHelpers.DenormalizeQuoteMarks(shape.ImageData.SourceFullName));
            // The \d switch is added only for link-only images.
            if (shape.ImageData.IsLinkOnly)
                imageFieldStart += " \\d";
            context.eqfg(imageFieldStart, defaultRunFormat);
            context.eqfg(defaultRunFormat);
        }

        WriteShapeRecord((ShapeBase) shape);

        if (context.eqgh() == false)
            context.eqfg(FieldType.FieldIncludePicture, defaultRunFormat, true);
    }

    private void WriteOleField(Shape shape)
    {
        FieldType type;
        string info;
        switch (shape.ShapeType)
        {
            case ShapeType.OleObject:
                if (shape.OleFormat.IsLink)
                {
                    type = FieldType.FieldLink;
                    info = LinkPathResolver.axtt(shape.OleFormat);
                }
                else
                {
                    type = FieldType.FieldEmbed;
                    info = FieldCodeBuilder.FromText(shape.OleFormat.ProgId);
                }

                break;
            case ShapeType.OleControl:
                type = FieldType.FieldOcx;
                info = OcxNameResolver.fbdi(shape.OleFormat.ProgId);
                break;
            default:
                // Any shape type other than OleObject or OleControl throws here.
                throw new InvalidOperationException("Should never happen");
        }

        context.eqfg(type, defaultRunFormat);
        context.eqfg(info, defaultRunFormat);

        ObjectKey objectKey = shape.fewg();

        // A missing object key is written as 0.
        context.eqfg(defaultRunFormat, objectKey != null ? objectKey.edqc() : 0);
        WriteShapeRecord((ShapeBase) shape);
        context.eqfg(type, defaultRunFormat, true);
    }

    private void WriteShapeRecord(ShapeBase shape)
    {
        Stream baseStream = context.eqfz().BaseStream;
        BinaryWriter writer = context.eqfz();
        // The start offset is stored in shapeChar and is later used to compute and patch the
        // length.
        int newStart = (int) baseStream.Position;

        ShapeRecord shapeChar = new ShapeRecord();
        shapeChar.door = true;
        shapeChar.doov = newStart;
        ShapeEncoder desc;

        RunFormat format = shape.fevn() ? defaultRunFormat : shape.feup();
        context.eqfg(ControlChar.fcxa, format, shapeChar);
        desc = new ShapeEncoder(shape);
        // This first descriptor holds a length that is not yet known. It is rewritten at newStart
        // once the data after it is in place, so cgfw must write the same number of bytes both
        // times or the rewrite would overwrite shape data.
        desc.cgfw(writer);

        if (shape.CanHaveImage)
        {
            Shape shapeWithImage = (Shape)shape;
            if (shapeWithImage.ImageData.IsLinkOnly)
            {
                // For link-only images, the source path is also written through
                // ImageFileWriter.bamx.
                ImageFileWriter.bamx(shapeWithImage.ImageData.SourceFullName, int.MaxValue, writer, false, false);
            }
        }

        BinaryWriterSink sink = new BinaryWriterSink(writer, (DocSaveOptions)context.eqgc().bxbu);
        ShapeRenderer5.cpti(shape, sink);

        int end = (int) baseStream.Position;
        // The length covers the descriptor plus all data written since newStart. For example, with
        // newStart 1000 and end 1250, it is 250.
        desc.cges = end - newStart;

        // Now write the correct length that we know.
        baseStream.Position = newStart;
        desc.cgfw(writer);

        // Move to the end
        baseStream.Position = end;
    }

    private void WriteFloatingShape(ShapeBase shape)
    {
        if (shape.IsTopLevel)
            WriteDrawingAnchor(shape);

        // Floating shapes for which fevl() is false produce nothing here beyond the anchor.
        if (shape.fevl())
        {
            Shape shape1 = (Shape) shape;
            this.InsertShapeMarker(shape1);

            Paragraph paragraph = new Paragraph(shape.Document);
            context.VisitParagraphStart(paragraph);

            // Temporarily write the shape as an inline one.
            WrapType bk = shape1.WrapType;
            // WrapType is switched to Inline only for the duration of the field write, then
            // restored.
            shape1.WrapType = WrapType.Inline;
            WriteOleField(shape1);
            shape1.WrapType = bk;

            context.VisitParagraphEnd(paragraph);
            WriteEmptyParagraph(shape1);
        }
    }

    private void WriteDrawingAnchor(ShapeBase shape)
    {
        visitor.dche(shape, DrawingIdGenerator.cogg(context.eqga()));

        ShapeNodeMarker desc = new ShapeNodeMarker(shape);
        context.eqfg(desc);

        // The anchor ends with a backspace character in the shape's own run format, flagged with
        // WriterContext.eqev.
        context.eqfg(SpecialChars.Backspace, shape.feup(), WriterContext.eqev);
    }

    internal NodeVisitor4 GetVisitor()
    {
        return visitor;
    }
}
