/// <summary>
/// Writes a diagram element whose attributes are the ids of four separate parts, and creates and
/// fills each part before those attributes are written. Each Serialize overload reserves the next
/// number for its relationship type and creates the part through CreateTemporaryPart. It then
/// switches the context's pending writer to that part, writes the content and restores the previous
/// writer. The data part first writes its optional drawing part and passes the resulting id into
/// the data document. Strict compatibility mode selects the namespace and part-name variant used by
/// every lookup.
/// </summary>
internal static class DiagramPartWriter
{
    internal static void WriteDiagram(CloneableNode3 diagram, ChartContext3 context)
    {
        XmlWriter xw = context.Pending();
        // The Strict flag is passed to every namespace and part-name lookup, so the whole output
        // switches variant together.
        bool allNs = context.Configuration() == CompatMode.Strict;

        xw.WriteStartElement(StringTable2.Lookup(-2076336343));
        xw.WriteAttribute(StringTable2.Lookup(-2076337989), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLDiagram, allNs));
        xw.WriteAttribute(StringTable2.Lookup(-2076318448), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Relationships, allNs));
        // The cast through object skips the compile-time conversion check. A diagram that is not a
        // TopLevelFormatProxy throws InvalidCastException at run time.
        TopLevelFormatProxy part = (TopLevelFormatProxy)(object)diagram;
        // The parts are created while the element is still open but before its attributes are
        // written. xw still writes the outer part afterwards because each Serialize restores the
        // writer it switched away from. Each call's overload is chosen by the static type that the
        // getter returns.
        string dataId = Serialize(part.GetSectionNode(), context);
        string layoutId = Serialize(part.GetDocumentState(), context);
        string styleId = Serialize(part.GetListFormat(), context);
        string colorsId = Serialize(part.GetStyleCollection(), context);

        xw.WriteAttribute(StringTable2.Lookup(-2076336296), dataId);
        xw.WriteAttribute(StringTable2.Lookup(-2076336299), layoutId);
        xw.WriteAttribute(StringTable2.Lookup(-2076336318), styleId);
        xw.WriteAttribute(StringTable2.Lookup(-2076336257), colorsId);
        xw.WriteEndElement(StringTable2.Lookup(-2076336343));
    }

    private static string Serialize(SectionNode diagramPart, ChartContext3 context)
    {
        // The drawing part is fully written and restored before the data part is created. As a
        // result, Pending() inside CreateTemporaryPart again returns the outer writer. drawingId
        // is null when there is no drawing.
        string drawingId = Serialize(diagramPart.GetDrawing(), context);
        bool writeRelationshipsTag = context.Configuration() == CompatMode.Strict;

        string nodeId;
        XmlWriter nodePart = CreateTemporaryPart(context, PartNameTable.LookupPartName(BuiltInProperty.DiagramData, writeRelationshipsTag), StringTable2.Lookup(-2076336268), StringTable2.Lookup(-2076336218), out nodeId);

        // SwitchToPart and RestorePart bracket the writing, so the caller's writer is pending
        // again before nodeId is returned.
        context.SwitchToPart(nodePart);
        DiagramXmlWriter.WriteDiagramDocument(diagramPart, drawingId, context);
        context.RestorePart();
        return nodeId;
    }

    private static string Serialize(ZenbeMex.Drawing.ShapeBase diagramPart, ChartContext3 context)
    {
        // A missing drawing creates no part and yields a null id, which the data document receives
        // unchanged.
        if (diagramPart == null)
            return null;

        bool writeRelationshipsTag = context.Configuration() == CompatMode.Strict;

        string nodeId;
        XmlWriter nodePart = CreateTemporaryPart(context, PartNameTable.LookupPartName(BuiltInProperty.DiagramDrawing, writeRelationshipsTag), StringTable2.Lookup(-2076336187), StringTable2.Lookup(-2076336640), out nodeId);

        context.SwitchToPart(nodePart);
        DrawingMLDiagramDrawingSeriliazation.Serialize(diagramPart, context);
        context.RestorePart();
        return nodeId;
    }

    private static string Serialize(StyleSettingsBuilder diagramPart, ChartContext3 context)
    {
        bool writeRelationshipsTag = context.Configuration() == CompatMode.Strict;

        string nodeId;
        XmlWriter nodePart = CreateTemporaryPart(context, PartNameTable.LookupPartName(BuiltInProperty.DiagramLayout, writeRelationshipsTag), StringTable2.Lookup(-2076336604), StringTable2.Lookup(-2076336492), out nodeId);

        context.SwitchToPart(nodePart);
        DiagramWriter.WriteRoot(diagramPart, context);
        context.RestorePart();

        return nodeId;
    }

    private static string Serialize(ListFormat3 diagramPart, ChartContext3 context)
    {
        bool writeRelationshipsTag = context.Configuration() == CompatMode.Strict;

        string nodeId;
        XmlWriter nodePart = CreateTemporaryPart(context, PartNameTable.LookupPartName(BuiltInProperty.DiagramStyle, writeRelationshipsTag), StringTable2.Lookup(-2076336471), StringTable2.Lookup(-2076339942), out nodeId);

        context.SwitchToPart(nodePart);
        DrawingMLDiagramStyleSeriliazation.Serialize(diagramPart, context);
        context.RestorePart();
        return nodeId;
    }

    private static string Serialize(ProcedureInfo diagramPart, ChartContext3 context)
    {
        bool writeRelationshipsTag = context.Configuration() == CompatMode.Strict;

        string nodeId;
        XmlWriter nodePart = CreateTemporaryPart(context, PartNameTable.LookupPartName(BuiltInProperty.DiagramColors, writeRelationshipsTag), StringTable2.Lookup(-2076339917), StringTable2.Lookup(-2076339869), out nodeId);

        context.SwitchToPart(nodePart);
        DrawingMLDiagramColorsSeriliazation.Serialize(diagramPart, context);
        context.RestorePart();
        return nodeId;
    }

    private static XmlWriter CreateTemporaryPart(ChartContext3 context, string relType, string contentType, string nameFormat, out string nodeId)
    {
        // Numbers are counted per relationship type and substituted into the name format. For
        // example, number 3 with a format holding {0} gives a name with 3 in its place.
        int i = context.GetNextResourceId(relType);
        string name = string.Format(nameFormat, i);
        // The new part belongs to the document of whichever writer is pending when this runs, and
        // its relationship id comes back through nodeId.
        return context.CreatePart(context.Pending().GetDocument(), name, contentType, relType, out nodeId);
    }
}
