/*
 * Writes one chart group: GetElementName picks a string-table token from the group's kind, brdo
 * and brdp bracket the output with that name, and WriteProperties emits each property found in the
 * group's bag in a fixed order. Plain properties go to eycm with a name from FormatName and a
 * two-item array of one fixed string-table key and the value. That value is either raw or
 * converted by EnumFormatter.egsd. Compound values are handed to ChartXmlWriter2.dyqs, bkl.ajmx or
 * DrawingWriter.WriteItemsNamed, and a property whose FindValue result is null writes nothing.
 */
using System;

using ZenbeMex.Drawing.Charts;

/// <summary>
/// Writes the properties of a chart group as attributes.
/// </summary>
internal static class XmlPropertyWriter
{
    /// <summary>
    /// Writes the element for the specified chart group.
    /// </summary>
    /// <param name="entity">Processed object</param>
    internal static void WriteElement(ChartGroupBase entity, WriteContext instructionsBuilder, bool primaryParent)
    {
        // The name is built once and given to both brdo and brdp, so both calls always use the
        // same name.
        string functionName = GetElementName(entity.GetChartKind(), primaryParent);
        instructionsBuilder.fazw().brdo(functionName);
        WriteProperties(entity, instructionsBuilder, primaryParent);
        instructionsBuilder.fazw().brdp(functionName);
    }

    private static string GetElementName(ChartTypeCode type, bool primaryParam)
    {
        // Each kind has its own token, which FormatName then combines with primaryParam, so the
        // flag takes part in every element name.
        switch (type)
        {
            case ChartTypeCode.Page:
                return FormatName(StringTable.cgza(1247602107), primaryParam);
            case ChartTypeCode.Body:
                return FormatName(StringTable.cgza(1247602075), primaryParam);
            case ChartTypeCode.HeaderFooter:
                return FormatName(StringTable.cgza(1247602091), primaryParam);
            case ChartTypeCode.Cell:
                return FormatName(StringTable.cgza(1247602057), primaryParam);
            case ChartTypeCode.Column:
                return FormatName(StringTable.cgza(1247602029), primaryParam);
            case ChartTypeCode.Paragraph:
                return FormatName(StringTable.cgza(1247602012), primaryParam);
            case ChartTypeCode.Footnote:
                return FormatName(StringTable.cgza(1247601936), primaryParam);
            case ChartTypeCode.Endnote:
                return FormatName(StringTable.cgza(1247601898), primaryParam);
            case ChartTypeCode.Textbox:
                return FormatName(StringTable.cgza(1247601987), primaryParam);
            case ChartTypeCode.Table:
                return FormatName(StringTable.cgza(1247601876), primaryParam);
            case ChartTypeCode.Row:
                return FormatName(StringTable.cgza(1247601883), primaryParam);
            case ChartTypeCode.Line:
                return FormatName(StringTable.cgza(1247601970), primaryParam);
            case ChartTypeCode.Span:
                return FormatName(StringTable.cgza(1247601953), primaryParam);
            case ChartTypeCode.Split:
                return FormatName(StringTable.cgza(1247601925), primaryParam);
            case ChartTypeCode.Document:
                return FormatName(StringTable.cgza(1247601848), primaryParam);
            case ChartTypeCode.Shape:
                return FormatName(StringTable.cgza(1247602047), primaryParam);
        }

        // Any kind outside these sixteen cases throws ArgumentException. Because this runs before
        // brdo, nothing has been written at that point.
        throw new ArgumentException(StringTable.cgza(1247591372));
    }

    private static void WriteProperties(ChartGroupBase entity, WriteContext instructionsBuilder, bool primaryParent)
    {
        // Taken once from fazw() and reused for every eycm call; the order of the blocks below
        // sets the order in which properties are written.
        DocumentWriter stringParams = instructionsBuilder.fazw();
        PropertyStore props = entity.GetPropertyBag();
        object val = props.FindValue(PropertyKey.Bounds);
        if (val != null)
        {
            // Enum-valued properties are unboxed to the type expected for their key before egsd
            // turns them into text, so a value of an unrelated type stored under that key throws.
            stringParams.eycm(FormatName(StringTable.cgza(1247599515), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((SerialMode)val) });
        }

        val = props.FindValue(PropertyKey.IsHidden);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247601747), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((qtt)val) });
        }

        val = props.FindValue(PropertyKey.Link);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599615), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((AnchorKind)val) });
        }

        val = props.FindValue(PropertyKey.LogicalPageIndex);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599396), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((StageKind)val) });
        }

        val = props.FindValue(PropertyKey.Marker);
        if (val != null)
        {
            // Marker, PageIndex and the other plain keys pass the stored object unconverted,
            // leaving its text form to eycm.
            stringParams.eycm(FormatName(StringTable.cgza(1247601715), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.OwnerNode);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599598), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((SectionState)val) });
        }

        val = props.FindValue(PropertyKey.PageIndex);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247601689), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        // Only the presence of ShapeRenderer matters; bkl.ajmx gets the whole entity and builder,
        // not the stored value.
        if (props.FindValue(PropertyKey.ShapeRenderer) != null)
        {
            bkl.ajmx(entity, instructionsBuilder);
        }

        val = props.FindValue(PropertyKey.DataLabels);
        if (val != null)
        {
            // Compound values go to the dyqs overload chosen by their cast type, and the builder
            // is cast to AttributeWriter2. That cast throws InvalidCastException when the builder
            // is not one.
            ChartXmlWriter2.dyqs((ChartDataLabelCollection)val, (AttributeWriter2)instructionsBuilder, primaryParent);
        }

        val = props.FindValue(PropertyKey.StyleIdentifier);
        // The Auto flag is read with GetValue and unboxed before StyleIdentifier is checked. The
        // bag must therefore return a bool for it even when StyleIdentifier is absent, because
        // null would throw NullReferenceException.
        bool curIdentifierAV = (bool)props.GetValue(PropertyKey.StyleIdentifierAuto);
        if (val != null)
        {
            ChartXmlWriter2.dyqs(FormatName(StringTable.cgza(1247601763), primaryParent), (ChartFrame)val, (AttributeWriter2)instructionsBuilder, curIdentifierAV, primaryParent);
        }

        val = props.FindValue(PropertyKey.SectionIndex);
        // Same order as above: SectionIndexAuto is unboxed whether or not SectionIndex is set.
        bool curSectionIndexAV = (bool)props.GetValue(PropertyKey.SectionIndexAuto);
        if (val != null)
        {
            ChartXmlWriter2.dyqs(FormatName(StringTable.cgza(1247601672), primaryParent), (ChartFrame)val, (AttributeWriter2)instructionsBuilder, curSectionIndexAV, primaryParent);
        }

        val = props.FindValue(PropertyKey.ScreenLocation);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247604303), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.RectStart);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599583), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Source);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247279686), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((ScaleKind3)val) });
        }

        val = props.FindValue(PropertyKey.Text);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599510), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Fraction);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247601731), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((jvd)val) });
        }

        val = props.FindValue(PropertyKey.Symbol);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599530), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.VerticalRun);
        if (val != null)
        {
            // Unlike the other dyqs calls, VerticalRun goes through the plain writer cast to
            // ElementWriter4 rather than through the builder.
            ChartXmlWriter2.dyqs((int[])val, (ElementWriter4)stringParams, primaryParent);
        }

        val = props.FindValue(PropertyKey.XEnd);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599408), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.AdjacentPageIndex);
        if (val != null)
        {
            // Here the Auto flag is read only when AdjacentPageIndex is present, so
            // AdjacentPageIndexAuto need not hold a bool when AdjacentPageIndex is absent.
            ChartXmlWriter2.dyqs(FormatName(StringTable.cgza(1247599560), primaryParent), (ChartFrame)val, (AttributeWriter2)instructionsBuilder, (bool)props.GetValue(PropertyKey.AdjacentPageIndexAuto), primaryParent);
        }

        val = props.FindValue(PropertyKey.RowFlags);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599488), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.HeadingLevel);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599478), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Column);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599449), primaryParent), new object[] { StringTable.cgza(1247260259), EnumFormatter.egsd((SizeRepresentation)val) });
        }

        val = props.FindValue(PropertyKey.RelativeX);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599436), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Row);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247599545), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Run);
        if (val != null)
        {
            ChartXmlWriter2.dyqs((ChartDataTable2)val, (AttributeWriter2)instructionsBuilder, primaryParent);
        }

        val = props.FindValue(PropertyKey.SdtType);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247606281), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Level);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247606251), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.OpCode);
        // OpCode, like Run and DataLabels, gets no FormatName name; its dyqs overload receives
        // primaryParent directly.
        if (val != null)
        {
            ChartXmlWriter2.dyqs((IndexedPropertyMap)val, (AttributeWriter2)instructionsBuilder, primaryParent);
        }

        val = props.FindValue(PropertyKey.Length);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247603451), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Start);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247603451), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Visited);
        if (val != null)
        {
            stringParams.eycm(FormatName(StringTable.cgza(1247603451), primaryParent), new object[] { StringTable.cgza(1247260259), val });
        }

        val = props.FindValue(PropertyKey.Payload);
        if (val != null)
        {
            // Payload is the only property named from the flag alone through FormatFlag, and
            // DrawingWriter.WriteItemsNamed writes its items.
            DrawingWriter.WriteItemsNamed(FormatFlag(primaryParent), (StringKeyedDictionary<DocumentEntry>)val, (AttributeWriter2)instructionsBuilder);
        }
    }

    private static string FormatName(string token, bool primaryParam)
    {
        // Every element name and every name given to eycm or a framed dyqs call passes through
        // here, so primaryParam affects all of them.
        return ChartXmlWriter2.dyqs(token, primaryParam);
    }

    private static string FormatFlag(bool token)
    {
        // Uses the bool-only overload of ChartXmlWriter2.dyqs, so no token is involved.
        return ChartXmlWriter2.dyqs(token);
    }
}
