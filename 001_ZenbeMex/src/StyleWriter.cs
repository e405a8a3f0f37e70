/// <summary>
/// Writes the shapes of a SaveContext as nested elements. WriteShapes chooses floatingShapes or
/// inlineShapes by the header flag and writes nothing for an empty list. Otherwise it opens three
/// wrapper elements and writes one element per shape, numbered from 1, carrying a fixed attribute
/// and the shape's name. Inside it go two child elements naming shapeSet[metrics.Left] and
/// shapeSet[metrics.Top], with metrics.Right and metrics.Bottom as numbers. The metrics are read
/// from attribute 4156 as LayoutMetrics4. GetShapeName formats attribute 896 when
/// StringHelper.IsValid accepts it, and otherwise ValueConverter8.DescribeShape.
/// </summary>
internal static class StyleWriter
{
    internal static void WriteShapes(ElementWriter3 doc, SaveContext model, bool header)
    {
        System.Collections.Generic.IList<ZenbeMex.Drawing.ShapeBase> collection = header ? model.floatingShapes : model.inlineShapes;
        string str = header ? StringTable2.Lookup(-2076288873) : StringTable2.Lookup(-2076288915);
        if (collection.Count == 0)
        {
            return;
        }
        doc.StartElement(str);
        doc.StartElement(StringTable2.Lookup(-2076288834));
        doc.StartElement(StringTable2.Lookup(-2076288862));
        int num = 1;
        foreach (ZenbeMex.Drawing.ShapeBase shapeBase in collection)
        {
            LayoutMetrics4 metrics = (LayoutMetrics4)shapeBase.GetAttributes()[4156];
            doc.StartElement(StringTable2.Lookup(-2076288804));
            doc.WriteAttribute(StringTable2.Lookup(-2076903949), string.Format(StringTable2.Lookup(-2076288822), num));
            doc.WriteAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076288774));
            doc.WriteAttribute(StringTable2.Lookup(-2076434529), GetShapeName(shapeBase));
            doc.StartElement(StringTable2.Lookup(-2076288790));
            doc.WriteElement(StringTable2.Lookup(-2077014167), string.Empty);
            doc.WriteAttribute(StringTable2.Lookup(-2076434529), GetShapeName(model.shapeSet[metrics.Left]));
            doc.WriteNumberAttribute(StringTable2.Lookup(-2076274993), metrics.Right);
            doc.EndElement(StringTable2.Lookup(-2076288790));
            doc.StartElement(StringTable2.Lookup(-2076288790));
            doc.WriteElement(StringTable2.Lookup(-2076934422), string.Empty);
            doc.WriteAttribute(StringTable2.Lookup(-2076434529), GetShapeName(model.shapeSet[metrics.Top]));
            doc.WriteNumberAttribute(StringTable2.Lookup(-2076274993), metrics.Bottom);
            doc.EndElement(StringTable2.Lookup(-2076288790));
            doc.EndElement(StringTable2.Lookup(-2076288804));
            num++;
        }
        doc.EndElement(StringTable2.Lookup(-2076288862));
        doc.EndElement(StringTable2.Lookup(-2076288834));
        doc.EndElement(str);
    }
    private static string GetShapeName(ZenbeMex.Drawing.ShapeBase s)
    {
        string text = (string)s.GetAttributes()[896];
        return string.Format(StringTable2.Lookup(-2076707511), StringHelper.IsValid(text) ? text : ValueConverter8.DescribeShape(s));
    }
}
