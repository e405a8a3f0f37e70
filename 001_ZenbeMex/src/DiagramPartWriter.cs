/// <summary>
/// Writes a diagram element into the current writer and gives each of its four related objects its
/// own package part, recording each relationship id as an attribute. Every WritePart overload
/// follows the same pattern. CreatePart numbers the part through bc.fazi and builds the writer. The
/// content is written between bc.fazh(writer) and bc.fazj(), and the relationship id is returned.
/// Strict mode (ExportMode3.fhew) selects the namespace and part-kind names. The DrawingState
/// overload nests one part inside another: it writes a drawing part first and passes that part's id
/// into its data part.
/// </summary>
internal static class DiagramPartWriter
{
    internal static void WriteDiagram(ShapeAdapter container, WriteContext bc)
    {
        DocumentWriter mw = bc.fazw();

        bool isStrict = bc.bluh() == ExportMode3.fhew;
        mw.brdo(StringTable.cgza(1247588741));
        mw.eycp(StringTable.cgza(1247591959), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram, isStrict));
        mw.eycp(StringTable.cgza(1247591340), NamespaceRegistry.GetPartName(OpenXmlNamespace.Relationships, isStrict));

        // The cast throws InvalidCastException when the container is not a DiagramBase.
        DiagramBase diagram = (DiagramBase)container;

        // Each call binds to the overload that matches the static type its getter returns. All
        // four parts are written before any attribute, so every relationship id is known when the
        // attributes are emitted.
        string firstRelId = WritePart(diagram.duwf(), bc);
        string secondRelId = WritePart(diagram.duwe(), bc);
        string thirdRelId = WritePart(diagram.duwg(), bc);
        string dataModelRelId = WritePart(diagram.duwh(), bc);

        mw.eycp(StringTable.cgza(1247588724), firstRelId);
        mw.eycp(StringTable.cgza(1247588705), secondRelId);
        mw.eycp(StringTable.cgza(1247588702), thirdRelId);
        mw.eycp(StringTable.cgza(1247588683), dataModelRelId);

        mw.brdp(StringTable.cgza(1247588741));
    }

    private static string WritePart(DrawingState state, WriteContext bc)
    {
        // The shape's drawing part is written first, giving null when there is no shape. Its id is
        // passed to DataWriter.bpxy, and only the data part's id is returned.
        string dataModelPart = WritePart(state.GetShape(), bc);

        //Diagram Data Part
        bool isStrict = bc.bluh() == ExportMode3.fhew;
        string rId = null;
        var dg = CreatePart(bc, ListContext.crck(PackagePartKind.DiagramData, isStrict), StringTable.cgza(1247588672), StringTable.cgza(1247588594), out rId);
        bc.fazh(dg);
        DataWriter.bpxy(state, dataModelPart, bc);
        bc.fazj();
        //END Diagram Data PART

        return rId;
    }

    private static string WritePart(ZenbeMex.Drawing.ShapeBase shape, WriteContext bc)
    {
        // No shape means no part is created and no relationship id is produced.
        if (shape == null)
            return null;

        bool isStrict = bc.bluh() == ExportMode3.fhew;
        //Diagram Drawing part
        string dataDrawingRelId = null;
        var ddw = CreatePart(bc, ListContext.crck(PackagePartKind.DiagramDrawing, isStrict), StringTable.cgza(1247588561), StringTable.cgza(1247588508), out dataDrawingRelId);
        bc.fazh(ddw);

        DrawingMLWriter.cjqr(shape, bc);
        
        bc.fazj();
        //END Diagram Drawing PART
        return dataDrawingRelId;
    }

    private static string WritePart(ReportBinding binding, WriteContext bc)
    {
        bool isStrict = bc.bluh() == ExportMode3.fhew;
        //Diagram Layout part
        string dataLayoutRelId = null;
        var dl = CreatePart(bc, ListContext.crck(PackagePartKind.DiagramLayout, isStrict), StringTable.cgza(1247588464), StringTable.cgza(1247588384), out dataLayoutRelId);
        bc.fazh(dl);

        DrawingPartWriter.WriteDrawing(binding, bc);
        
        bc.fazj();
        //END Diagram Layout PART

        return dataLayoutRelId;
    }

    private static string WritePart(DiagramData data, WriteContext bc)
    {
        bool isStrict = bc.bluh() == ExportMode3.fhew;
        //Quick Style Part
        string dataQuickStyleRelId = null;
        var ds = CreatePart(bc, ListContext.crck(PackagePartKind.DiagramStyle, isStrict), StringTable.cgza(1247588357), StringTable.cgza(1247590326), out dataQuickStyleRelId);
        bc.fazh(ds);

        DiagramWriter.WriteDiagram(data, bc);
        
        bc.fazj();
        //END Quick Style Part
        return dataQuickStyleRelId;
    }

    private static string WritePart(ColorsPart colors, WriteContext bc)
    {
        bool isStrict = bc.bluh() == ExportMode3.fhew;
        //Diagram Colors Part
        string dataColorsRelId = null;
        var dc = CreatePart(bc, ListContext.crck(PackagePartKind.DiagramColors, isStrict), StringTable.cgza(1247590287), StringTable.cgza(1247590207)
            , out dataColorsRelId);
        bc.fazh(dc);

        SmartArtWriter.WriteSmartArt(colors, bc);
        
        bc.fazj();
        //END Diagram Colors Part
        return dataColorsRelId;
    }


    private static DocumentWriter CreatePart(WriteContext bc, string partName, string relationshipType, string fileName, out string rId)
    {
        // The count that bc.fazi returns for this part name is substituted into the file name
        // template by string.Format, which keeps repeated parts of the same kind numbered.
        int iCount = bc.fazi(partName);
        string fileName2 = string.Format(fileName, iCount);
        // The new part's writer is tied to the source document of the current writer.
        return bc.fazh(bc.fazw().GetSourceDocument(), fileName2, relationshipType, partName, out rId);
    }
}
