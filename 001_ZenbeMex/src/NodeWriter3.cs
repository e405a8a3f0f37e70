/*
 * Serialises one chart node as an XML element through the chart context's XmlWriter. WriteNode
 * picks the element name from the node's kind, opens the element, lets WriteProperties emit a
 * child for each attribute kind present in the node's attribute bag, and closes it. Simple values
 * become a child with a single attribute: eight kinds are formatted to text by EnumNameTables, and
 * the rest are written as stored. Compound values go to ChartXmlWriter2, ChartSeriesWriter or
 * ChartPartWriter with the same context. The flag is threaded unchanged into every element name
 * through BuildName.
 */
using System;

internal static class NodeWriter3
{
    /// <summary>
    /// The start and end tags use the same name variable, so they always match, and all properties
    /// are written between them.
    /// </summary>
    internal static void WriteNode(ChartContext context, ChartContext3 chartContext, bool flag)
    {
        string name = GetKindElementName(context.afvj(), flag);
        chartContext.clni().efsg(name);
        WriteProperties(context, chartContext, flag);
        chartContext.clni().efsh(name);
    }

    /// <summary>
    /// Only kinds 0 to 15 have element names; any other value throws ArgumentException.
    /// </summary>
    private static string GetKindElementName(OpaqueKind kind, bool flag)
    {
        switch (kind)
        {
        case (OpaqueKind)0:
            return BuildName(StringTable2.Lookup(-2076327697), flag);
        case (OpaqueKind)1:
            return BuildName(StringTable2.Lookup(-2076327153), flag);
        case (OpaqueKind)2:
            return BuildName(StringTable2.Lookup(-2076327137), flag);
        case (OpaqueKind)3:
            return BuildName(StringTable2.Lookup(-2076327107), flag);
        case (OpaqueKind)4:
            return BuildName(StringTable2.Lookup(-2076327087), flag);
        case (OpaqueKind)5:
            return BuildName(StringTable2.Lookup(-2076327104), flag);
        case (OpaqueKind)6:
            return BuildName(StringTable2.Lookup(-2076327036), flag);
        case (OpaqueKind)7:
            return BuildName(StringTable2.Lookup(-2076326946), flag);
        case (OpaqueKind)8:
            return BuildName(StringTable2.Lookup(-2076327049), flag);
        case (OpaqueKind)9:
            return BuildName(StringTable2.Lookup(-2076326920), flag);
        case (OpaqueKind)10:
            return BuildName(StringTable2.Lookup(-2076326961), flag);
        case (OpaqueKind)11:
            return BuildName(StringTable2.Lookup(-2076327066), flag);
        case (OpaqueKind)12:
            return BuildName(StringTable2.Lookup(-2076327019), flag);
        case (OpaqueKind)13:
            return BuildName(StringTable2.Lookup(-2076326999), flag);
        case (OpaqueKind)14:
            return BuildName(StringTable2.Lookup(-2076326932), flag);
        case (OpaqueKind)15:
            return BuildName(StringTable2.Lookup(-2076327133), flag);
        default:
            throw new ArgumentException(StringTable2.Lookup(-2076318992));
        }
    }

    /// <summary>
    /// Properties come out in this fixed order of attribute kinds, not in numeric order, so moving
    /// a block changes the order of children in the output.
    /// </summary>
    private static void WriteProperties(ChartContext context, ChartContext3 chartContext, bool flag)
    {
        XmlWriter writer = chartContext.clni();
        NodeAttributes attributes = context.bbsk();
        // bivo returns null for an absent kind, and that property is then skipped. An enum-typed
        // value is cast before formatting, so the stored object must be of that enum type or the
        // cast throws.
        object choiceFourValue = attributes.bivo((AttributeKind)15);
        if (choiceFourValue != null)
        {
            // Example: with kind 15 present, one element named by BuildName is written with a name
            // and value pair whose value is FormatRfo applied to the stored ChoiceSetFour.
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326641), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatRfo((ChoiceSetFour)choiceFourValue)
            });
        }
        object borderValue = attributes.bivo((AttributeKind)27);
        if (borderValue != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327353), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatQwl((BorderValue)borderValue)
            });
        }
        object dezValue = attributes.bivo((AttributeKind)31);
        if (dezValue != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327261), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatDez((DezKind)dezValue)
            });
        }
        object choiceEighteenValue = attributes.bivo((AttributeKind)32);
        if (choiceEighteenValue != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326520), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatUwk((ChoiceSetEighteen)choiceEighteenValue)
            });
        }
        // Values of kinds such as 34 are passed to cmuy as the stored object, with no formatting.
        object value34 = attributes.bivo((AttributeKind)34);
        if (value34 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327321), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value34
            });
        }
        object phaseValue = attributes.bivo((AttributeKind)12);
        if (phaseValue != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327214), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatEp((Phase)phaseValue)
            });
        }
        object value14 = attributes.bivo((AttributeKind)14);
        if (value14 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327283), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value14
            });
        }
        // Only the presence of kind 13 matters. Its value is not passed on; ChartSeriesWriter
        // receives the whole node context instead.
        if (attributes.bivo((AttributeKind)13) != null)
        {
            ChartSeriesWriter.WriteSeries(context, chartContext);
        }
        // Compound values are handed to ChartXmlWriter2 helpers together with the chart context
        // and the flag.
        object dataLabels = attributes.bivo((AttributeKind)3);
        if (dataLabels != null)
        {
            ChartXmlWriter2.WriteChartDataLabelCollection((ZenbeMex.Drawing.Charts.ChartDataLabelCollection)dataLabels, chartContext, flag);
        }
        // Component values must be AttributeValue instances for the later cast to succeed.
        object component4 = attributes.bivo((AttributeKind)4);
        // Kind 5 is unboxed to bool even when component 4 is absent, so bivn must return a boxed
        // bool for it every time; the same holds for kind 7. Kind 9 is read only when component 8
        // is present.
        bool component4Flag = (bool)attributes.bivn((AttributeKind)5);
        if (component4 != null)
        {
            ChartXmlWriter2.WriteNamedChartComponent(BuildName(StringTable2.Lookup(-2076327337), flag), (AttributeValue)component4, chartContext, component4Flag, flag);
        }
        object component6 = attributes.bivo((AttributeKind)6);
        bool component6Flag = (bool)attributes.bivn((AttributeKind)7);
        if (component6 != null)
        {
            ChartXmlWriter2.WriteNamedChartComponent(BuildName(StringTable2.Lookup(-2076327236), flag), (AttributeValue)component6, chartContext, component6Flag, flag);
        }
        object value11 = attributes.bivo((AttributeKind)11);
        if (value11 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076325773), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value11
            });
        }
        object value10 = attributes.bivo((AttributeKind)10);
        if (value10 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327229), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value10
            });
        }
        object choiceSixteenValue = attributes.bivo((AttributeKind)16);
        if (choiceSixteenValue != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076760236), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatUth((ChoiceSetSixteen)choiceSixteenValue)
            });
        }
        object value17 = attributes.bivo((AttributeKind)17);
        if (value17 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326598), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value17
            });
        }
        object rankValue = attributes.bivo((AttributeKind)30);
        if (rankValue != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327305), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatJwy((OpaqueRank)rankValue)
            });
        }
        object value29 = attributes.bivo((AttributeKind)29);
        if (value29 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326626), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value29
            });
        }
        object intArray = attributes.bivo((AttributeKind)26);
        if (intArray != null)
        {
            // The int array is given the XmlWriter directly rather than the chart context.
            ChartXmlWriter2.WriteIntArray((int[])intArray, writer, flag);
        }
        object value28 = attributes.bivo((AttributeKind)28);
        if (value28 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326556), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value28
            });
        }
        object component8 = attributes.bivo((AttributeKind)8);
        if (component8 != null)
        {
            ChartXmlWriter2.WriteNamedChartComponent(BuildName(StringTable2.Lookup(-2076327172), flag), (AttributeValue)component8, chartContext, (bool)attributes.bivn((AttributeKind)9), flag);
        }
        object value18 = attributes.bivo((AttributeKind)18);
        if (value18 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326604), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value18
            });
        }
        object value19 = attributes.bivo((AttributeKind)19);
        if (value19 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326566), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value19
            });
        }
        object opaqueChoiceValue = attributes.bivo((AttributeKind)20);
        if (opaqueChoiceValue != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326579), flag), new object[2]{
                StringTable2.Lookup(-2076800189), EnumNameTables.FormatGld((OpaqueChoice)opaqueChoiceValue)
            });
        }
        object value21 = attributes.bivo((AttributeKind)21);
        if (value21 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076326544), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value21
            });
        }
        object value22 = attributes.bivo((AttributeKind)22);
        if (value22 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076327187), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value22
            });
        }
        // Kind 25 must hold a ChartAreaFormat. It is written between the simple values of kinds 22
        // and 23.
        object areaFormat = attributes.bivo((AttributeKind)25);
        if (areaFormat != null)
        {
            ChartXmlWriter2.WriteChartAxisBlock((ChartAreaFormat)areaFormat, chartContext, flag);
        }
        object value23 = attributes.bivo((AttributeKind)23);
        if (value23 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076323651), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value23
            });
        }
        object value24 = attributes.bivo((AttributeKind)24);
        if (value24 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076323617), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value24
            });
        }
        // Kind 33 must hold an ItemTable, written as a series table.
        object itemTable = attributes.bivo((AttributeKind)33);
        if (itemTable != null)
        {
            ChartXmlWriter2.WriteChartSeriesTable((ItemTable)itemTable, chartContext, flag);
        }
        // Kinds 0, 1 and 2 use the same element name, so a node carrying all three writes three
        // sibling elements with that name.
        object value0 = attributes.bivo((AttributeKind)0);
        if (value0 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076322385), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value0
            });
        }
        object value1 = attributes.bivo((AttributeKind)1);
        if (value1 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076322385), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value1
            });
        }
        object value2 = attributes.bivo((AttributeKind)2);
        if (value2 != null)
        {
            writer.cmuy(BuildName(StringTable2.Lookup(-2076322385), flag), new object[2]{
                StringTable2.Lookup(-2076800189), value2
            });
        }
        object extensions = attributes.bivo((AttributeKind)35);
        if (extensions != null)
        {
            // Extensions are written through ChartPartWriter with GetBoolText(flag) instead of a
            // built element name. The cast requires a LookupTable2 of Extension.
            ChartPartWriter.WriteNamedEntries(GetBoolText(flag), (LookupTable2<Extension>)extensions, chartContext);
        }
    }

    private static string BuildName(string name, bool flag)
    {
        return ChartXmlWriter2.BuildElementName(name, flag);
    }

    private static string GetBoolText(bool value)
    {
        return ChartXmlWriter2.GetBoolText(value);
    }
}
