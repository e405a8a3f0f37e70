/// <summary>
/// Reads one shape element and appends it to a parent node. InsertShape raises the context's
/// in-shape flag, creates a shape, copies any font properties, and seeds DrawingDefaults with key
/// 4155 set to Rectangle. It then reads attributes, where three named attributes warn of formatting
/// loss and other unhandled ones are reported as unknown. Child elements are read until the group
/// ends, and known but unhandled ones warn of data loss. A lone empty paragraph is removed.
/// Defaults are copied into the shape only after the content is read, so child readers can still
/// change them before the flag is cleared.
/// </summary>
internal static class ShapeInserter
{
    internal static void InsertShape(DocumentContext9 context, ZenbeMex.CompositeNode parent, FontProperties fontProperties)
    {
        context.SetInShape(true);

        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(context.GetDocument());

        if (fontProperties != null)
        {
            fontProperties.CopyEntriesTo(shape.GetFontAttributes());
        }

        DrawingDefaults defaults = new DrawingDefaults();
        defaults.SetValue(4155, ZenbeMex.Drawing.ShapeType.Rectangle);
        ShapeInserter.ReadShapeAttributes(context, defaults);
        ShapeUtils.ApplyShapeDefaults(context, shape.GetShapeAttributes());
        ShapeInserter.ReadShapeContent(context, StringTable2.Lookup(-2076717074), shape, defaults);
        defaults.CopyEntriesTo(shape.GetShapeAttributes());
        parent.AppendChild(shape);
        context.SetInShape(false);
    }

    static void ReadShapeContent(DocumentContext9 context, string tagName, ZenbeMex.Drawing.Shape shape, DrawingDefaults defaults)
    {
        PathDataStream reader = context.GetReader();

        while (reader.ReadChild(tagName, MatchMode.GroupEnd))
        {
            if (!DocumentContext9.ReadShapeChild(context, shape) && !context.ReadDefaultsChild(defaults) && !DocumentContext9.ReadTextBoxContent(context, shape) && DocumentContext9.IsKnownElement(reader.GetName()))
            {
                context.Warn(ZenbeMex.WarningType.DataLoss, true, tagName);
            }
        }

        ShapeInserter.RemoveEmptyParagraph(shape);
    }

    static void RemoveEmptyParagraph(ZenbeMex.Drawing.Shape shape)
    {
        ZenbeMex.NodeCollection children = shape.GetChildNodes(ZenbeMex.NodeType.Any, false);

        if (children.Count == 1)
        {
            ZenbeMex.Paragraph paragraph = children[0] as ZenbeMex.Paragraph;

            if (paragraph != null && !paragraph.HasChildNodes)
            {
                shape.GetChildNodes(ZenbeMex.NodeType.Any, false).Clear();
            }
        }
    }

    static void ReadShapeAttributes(DocumentContext9 context, DrawingDefaults defaults)
    {
        context.SetCurrentTag(null);

        PathDataStream reader = context.GetReader();

        context.ReadAttributes(reader, defaults, StringTable2.Lookup(-2076717074));

        while (reader.ReadAttribute())
        {
            if (!context.ReadCommonProperty(context, defaults, StringTable2.Lookup(-2076717074)))
            {
                string name = reader.GetName();

                if (name == StringTable2.Lookup(-2076306496) || name == StringTable2.Lookup(-2076296739) || name == StringTable2.Lookup(-2076296748))
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076717074));
                }
                else
                {
                    context.WarnUnknownElement(StringTable2.Lookup(-2076717074), reader.GetName());
                }
            }
        }
    }
}
