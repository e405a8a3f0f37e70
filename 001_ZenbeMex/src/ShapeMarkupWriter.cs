/*
 * Writes the wrapping element for a chart shape. An extended chart selects its own tag prefix,
 * namespace, part name, path and content type, and strict compatibility mode selects the strict
 * namespaces and part names. The chart part is begun and ended at once to obtain its relationship
 * id for the element's attribute. After that, the shape itself is written, the chart is completed
 * and the element is closed.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapeMarkupWriter
{
    internal static void WriteShapeMarkup(ShapeBase shape, ChartContext3 context)
    {
        XmlWriter writer = context.GetWriter();

        bool isStrict = context.GetCompatMode() == CompatMode.Strict;
        bool isExtended = shape.GetShapeData().GetKind() == ShapeType2.ChartEx;
        string tagName = isExtended ? StringTable2.Lookup(-2076717929) : StringTable2.Lookup(-2076896413);

        writer.WriteStartElement(tagName + StringTable2.Lookup(-2076318055));
        writer.WriteAttribute(StringTable2.Lookup(-2076721792) + tagName, NamespaceRegistry.LookupNamespace(isExtended ? OpenXmlPartKind.ChartEx : OpenXmlPartKind.Chart, isStrict));

        writer.WriteAttribute(StringTable2.Lookup(-2076318448), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Relationships, isStrict));

        //Force all charts to have a relationship entry
        string partName = PartNameTable.LookupPartName(isExtended ? BuiltInProperty.ChartEx : BuiltInProperty.Chart, isStrict);

        // The index for this part name is formatted, together with the kind-specific string, into
        // the part path.
        int partIndex = context.GetNextPartIndex(partName);
        string partPath = string.Format(StringTable2.Lookup(-2076318060)
            , isExtended ? StringTable2.Lookup(-2076318026) : StringTable2.Lookup(-2076794031)
            , partIndex);

        string savedRelId;
        XmlWriter partWriter = context.BeginPart(context.GetWriter().GetDocument(), partPath, isExtended ? StringTable2.Lookup(-2076337896) : StringTable2.Lookup(-2076318048), partName, out savedRelId);
        // The relationship id from BeginPart is written while the start element is still open,
        // before WriteShape adds content.
        writer.WriteAttribute(StringTable2.Lookup(-2076318540), savedRelId);

        // The part writer is closed right away, and nothing is written into it here.
        context.EndPart(partWriter);

        ShapeWriter7.WriteShape(shape, context);
        context.CompleteChart();

        writer.WriteEndElement(tagName + StringTable2.Lookup(-2076318055));
    }
}
