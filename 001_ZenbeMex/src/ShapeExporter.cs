/*
 * Writes a shape whose adapter resolves to Caption or Container as a wrapper element and an inner
 * tag, choosing the names by whether the export mode is HTML. Container shapes also write their
 * content and properties before the tag, while captions get a message attribute and an annotator
 * tag instead. Any other kind throws. The wrapper opened by WriteShape stays open, so
 * FinishWriting must be called afterward to close it.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;

internal static class ShapeExporter {
    internal static void WriteShape(ShapeBase shape, WriteContext context)
    {
        ShapeAdapter adapter = shape.GetShapeAdapter();
        CellState2 kind = adapter.ResolveKind();
        ElementNode3 element;
        bool isHtml = context.GetWarningInfo() == ExportMode3.Html;
        switch (kind)
        {
            case CellState2.Caption:
            case CellState2.Container:
                {
                    string tagName = isHtml ? StringTable.GetString(1247594313) : StringTable.GetString(1247250095);
                    string wrapperName = isHtml ? StringTable.GetString(1247594290) : StringTable.GetString(1247594304);
                    // Captions use fixed names whatever the export mode.
                    if (kind == CellState2.Caption)
                    {
                        tagName = StringTable.GetString(1247024265);
                        wrapperName = StringTable.GetString(1247594285);
                    }

                    element = (ElementNode3)adapter;
                    ElementWriter4 writer = context.GetSettings();
                    // The wrapper is closed only by FinishWriting.
                    writer.StartElement(wrapperName);
                    if (kind == CellState2.Caption)
                    {
                        // The attribute text depends on the export mode.
                        writer.WriteAttribute(StringTable.GetString(1247594263), ErrorMessages3.GetMessage(CellState2.Caption, isHtml));
                    }

                    if (kind == CellState2.Container)
                    {
                        WriteContent(element, context);
                        WriteProperties(element, context);
                    }

                    WordMlWriter.WriteElement(tagName, element, context);
                    // Only captions reach this point besides containers, so the annotator tag is
                    // written for captions alone.
                    if (kind != CellState2.Container)
                    {
                        ShapeAnnotator.WriteShapeTag(tagName, element, context);
                    }

                    return;
                }
        }

        // Any kind other than Caption or Container reaches this throw.
        throw new ArgumentException(StringTable.GetString(1247594357));
    }

    private static void WriteContent(ElementNode3 element, WriteContext context)
    {
        // Content of the Empty run kind writes no element at all.
        if (element.GetContent().GetRunKind() == TextRunKind.Empty)
        {
            return;
        }

        ElementWriter4 writer = context.GetSettings();
        string name = context.GetWarningInfo() == ExportMode3.Html ? StringTable.GetString(1247594227) : StringTable.GetString(1247594240);
        writer.StartElement(name);
        DocumentXmlWriter2.WriteNode(element.GetContent(), context, false);
        writer.EndElement(name);
    }

    private static void WriteProperties(ElementNode3 element, WriteContext context)
    {
        // Null properties write no element.
        if (element.GetProperties() == null)
        {
            return;
        }

        ElementWriter4 writer = context.GetSettings();
        string name = context.GetWarningInfo() == ExportMode3.Html ? StringTable.GetString(1247594207) : StringTable.GetString(1247594223);
        writer.StartElement(name);
        AttributeWriter.WriteAttributes(StringTable.GetString(1247594184), element.GetProperties(), context);
        writer.EndElement(name);
    }

    internal static void FinishWriting(WriteContext context)
    {
        // The element is closed without a name, which ends the wrapper that WriteShape left open.
        context.GetSettings().EndElement();
    }
}
