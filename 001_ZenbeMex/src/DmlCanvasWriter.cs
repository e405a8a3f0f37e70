/*
 * Writes a drawing canvas shape as XML through the context's writer, and picks each element name
 * by whether the context asks for Strict compliance. WriteCanvas opens the canvas element. For a
 * wordprocessing canvas it then adds the background and outline. It hands the group content to a
 * separate writer, and only a locked canvas is then passed on to the closing writer.
 * WriteCanvasEnd closes the open element without naming it.
 */
using System;
using ZenbeMex.Drawing;

internal static class DmlCanvasWriter
{
    internal static void WriteCanvas(ShapeBase shape, DmlWriterContext context)
    {
        DmlShape dmlShape = shape.GetDmlShape();
        DmlShapeType shapeType = dmlShape.GetShapeType();
        DmlCanvas canvas;
        // Strict compliance selects a different name for most elements written below, so nearly
        // every name lookup branches on this flag.
        bool isStrict = context.GetCompliance() == OoxmlCompliance.Strict;
        switch (shapeType)
        {
            case DmlShapeType.LockedCanvas:
            case DmlShapeType.WordprocessingCanvas:
            {
                string text = isStrict ? EncryptedStrings.Get(-746338457) : EncryptedStrings.Get(-746060230);
                string text2 = isStrict ? EncryptedStrings.Get(-746338466) : EncryptedStrings.Get(-746338456);
                // A locked canvas uses the same names in both compliance modes, so this overrides
                // the choice made just above.
                if (shapeType == DmlShapeType.LockedCanvas)
                {
                    text = EncryptedStrings.Get(-745837186);
                    text2 = EncryptedStrings.Get(-746338493);
                }
                canvas = (DmlCanvas)dmlShape;
                XmlOutputWriter writer = context.GetXmlWriter();
                writer.WriteStartElement(text2);
                if (shapeType == DmlShapeType.LockedCanvas)
                {
                    writer.WriteAttributeString(EncryptedStrings.Get(-746338503), DmlNamespaces.GetNamespaceUri(DmlShapeType.LockedCanvas, isStrict));
                }
                // Background and outline must be written before the group content, and only a
                // wordprocessing canvas gets them.
                if (shapeType == DmlShapeType.WordprocessingCanvas)
                {
                    DmlCanvasWriter.WriteBackground(canvas, context);
                    DmlCanvasWriter.WriteOutline(canvas, context);
                }
                DmlGroupContentWriter.WriteContent(text, canvas, context);
                // A wordprocessing canvas skips the closing writer here, so its element is still
                // open when this method returns.
                if (shapeType != DmlShapeType.WordprocessingCanvas)
                {
                    DmlGroupClosingWriter.WriteClosing(text, canvas, context);
                }
                return;
            }
        }
        // Every shape type other than the two canvas types ends here.
        throw new ArgumentException(EncryptedStrings.Get(-746338405));
    }

    private static void WriteBackground(DmlCanvas canvas, DmlWriterContext context)
    {
        // A style-based fill is skipped, so no background element is written for it.
        if (canvas.GetBackground().GetFillType() == DmlFillType.StyleFill)
        {
            return;
        }
        XmlOutputWriter writer = context.GetXmlWriter();
        string text = context.GetCompliance() == OoxmlCompliance.Strict ? EncryptedStrings.Get(-746338531) : EncryptedStrings.Get(-746338520);
        writer.WriteStartElement(text);
        DmlFillWriter.Write(canvas.GetBackground(), context, false);
        writer.WriteEndElement(text);
    }

    private static void WriteOutline(DmlCanvas canvas, DmlWriterContext context)
    {
        // With no outline set, no outline element is written.
        if (canvas.GetOutline() == null)
        {
            return;
        }
        XmlOutputWriter writer = context.GetXmlWriter();
        string text = context.GetCompliance() == OoxmlCompliance.Strict ? EncryptedStrings.Get(-746339087) : EncryptedStrings.Get(-746338559);
        writer.WriteStartElement(text);
        DmlOutlineWriter.Write(EncryptedStrings.Get(-746339104), canvas.GetOutline(), context);
        writer.WriteEndElement(text);
    }

    internal static void WriteCanvasEnd(DmlWriterContext context)
    {
        // The innermost open element is ended without a name, so this call must pair with an
        // earlier start.
        context.GetXmlWriter().WriteEndElement();
    }
}
