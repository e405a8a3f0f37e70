/*
 * Writes a start element for a shape, choosing the tag by whether the shape is an OfficeMath
 * equation, and adds its namespace and relationship attributes. It then creates a new numbered
 * part and puts that part's relationship id on the element. ChartXmlWriter fills the part between
 * BeginPart and EndPart, and then the element is closed.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Writes shape images as separate parts.
/// </summary>
internal static class ShapeImageWriter
{
    /// <summary>
    /// Writes a reference to the shape image and the image part itself.
    /// </summary>
    /// <param name="shape">The shape to represent.</param>
    /// <param name="context">The output to write to.</param>
    internal static void WriteShapeImage(ShapeBase shape, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        bool isSvg = context.GetExportMode() == ExportMode3.Svg;
        // This flag chooses the tag, the namespace, the part kind, the name prefix and the content
        // string passed to CreatePart, so equations and images stay consistent on every one of
        // these choices.
        bool isEquationSvg = shape.GetShapeInfo().GetKind() == CellState2.OfficeMath;

        string divTag = isEquationSvg ? StringTable.GetString(1247210667) : StringTable.GetString(1247031683);

        writer.WriteStart(divTag + StringTable.GetString(1247590453));

        writer.WriteAttribute(StringTable.GetString(1247190173) + divTag, 
            NamespaceRegistry.GetPartName(isEquationSvg ? OpenXmlNamespace.SvgEquationDiv : OpenXmlNamespace.SvgDiv, isSvg));

        writer.WriteAttribute(StringTable.GetString(1247591340), NamespaceRegistry.GetPartName(OpenXmlNamespace.Relationships, isSvg));

        string partType = ListContext.GetPartType(isEquationSvg ? PackagePartKind.Equation : PackagePartKind.Image, isSvg);

        // The index comes from the part type, which differs for equations and images, and goes
        // into the formatted part name.
        int partIndex = context.GetNextPartIndex(partType);

        string partName = string.Format(StringTable.GetString(1247590432), 
            isEquationSvg ? StringTable.GetString(1247590402) : StringTable.GetString(1247250033), partIndex);

        string relationshipId;
        DocumentWriter partWriter = context.CreatePart(context.GetWriter().GetSourceDocument(), partName,
            isEquationSvg ? StringTable.GetString(1247592372) : StringTable.GetString(1247592444),
            partType, out relationshipId);

        // CreatePart supplies this id through its out parameter, so the attribute can only be
        // written after the part exists.
        writer.WriteAttribute(StringTable.GetString(1247590912), relationshipId);

        // BeginPart receives partWriter before the part content is written. EndPart runs before
        // the closing tag is written to writer.
        context.BeginPart(partWriter);

        ChartXmlWriter.WriteChartPart(shape, context);
        context.EndPart();

        writer.WriteEnd(divTag + StringTable.GetString(1247590453));
    }
}
