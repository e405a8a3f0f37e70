/*
 * Writes a shape's style set as one element, named by shape type, that holds each style group.
 * WriteParagraphList picks the name, WriteElement passes it on with options off, and
 * WriteElementCore writes between StartElement and EndElement on the context's loader.
 */
using System;

#pragma warning disable 1591

internal static class OfficeMathWriter2
{
    internal static void WriteParagraphList(EscherShapeBase shape, IDocumentContext2 context)
    {
        // Strict mode changes only the Math name; the other shape types ignore it.
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ShapeType2 shapeType = shape.GetShapeType();
        string name;

        switch (shapeType)
        {
            // Shapes and groups share one element name.
            case ShapeType2.Shape:
            case ShapeType2.Group:
                name = StringTable2.Lookup(-2076887082);
                break;
            case ShapeType2.Picture:
                name = StringTable2.Lookup(-2076794061);
                break;
            case ShapeType2.Math:
                name = isStrict ? StringTable2.Lookup(-2076319363) : StringTable2.Lookup(-2076893657);
                break;
            default:
                // Any other shape type throws before anything is written.
                throw new ArgumentException(StringTable2.Lookup(-2076341307));
        }

        WriteElement(name, (IStyleSet)shape, context);
    }

    internal static void WriteElement(string name, IStyleSet styles, IDocumentContext2 context)
    {
        WriteElementCore(name, styles, context, false);
    }

    internal static void WriteElementCore(string name, IStyleSet styles, IDocumentContext2 context, bool withOptions)
    {
        // Null styles write nothing, not even an empty element.
        if (styles == null)
            return;

        ElementWriter3 writer = context.GetLoader();
        // The name is inserted into a format string to build the tag.
        string tag = string.Format(StringTable2.Lookup(-2076341512), name);

        // The call order below sets the order of attribute and children in the output.
        writer.StartElement(tag);
        writer.WriteAttribute(StringTable2.Lookup(-2076313592), DrawingEnumMaps.FormatUpn(styles.Paragraph()));
        ShapeSerializer.WriteShape(styles.Geometry(), context);
        FontWriter.WriteRun(styles.Run(), context);
        NodeWriter.WriteNodeWithOptions(((IPartialStyleSet)(object)styles).Brush(), context, false, withOptions);
        ChartStringWriter.WritePen(StringTable2.Lookup(-2076319236), ((IPartialStyleSet)(object)styles).Pen(), context);
        DocumentElementWriter.WriteElement(styles.Table(), context, false);
        ReportWriter2.WriteSection(styles.Image(), context, false);
        ReportWriter2.WriteModuleSection(styles.Shape(), context, false);
        ChartPartWriter.WriteEntries(styles.Items(), context);
        // Closed with the same tag that opened the element.
        writer.EndElement(tag);
    }
}
