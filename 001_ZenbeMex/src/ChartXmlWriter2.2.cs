using System;
using System.Collections.Generic;

using ZenbeMex.Drawing.Charts;

/// <summary>
/// Stateless helper class: every member is static and works only on its arguments and the writer
/// taken from the context.
/// </summary>
internal static class ChartXmlWriter2
{
    /// <summary>
    /// Delegates with a null prefix, so WriteChartComponentNamed falls back to the prefix chosen by
    /// isNestedElement.
    /// </summary>
    internal static void WriteChartComponent(AttributeValue instance, IDocumentContext2 context, bool isNestedElement)
    {
        WriteChartComponentNamed(instance, context, isNestedElement, null);
    }

    /// <summary>
    /// Writes one shape-properties element. A null or IsEmpty instance writes nothing at all. A
    /// prefix that StringHelper.IsValid rejects is replaced by GetBoolText(isNestedElement).
    /// WriteDataLabelPart passes its own prefix here, so a data label's shape properties share the
    /// label's element prefix.
    /// </summary>
    internal static void WriteChartComponentNamed(AttributeValue instance, IDocumentContext2 context,
        bool isNestedElement, string prefix)
    {
        if (instance == null || instance.IsEmpty())
        {
            return;
        }

        if (!StringHelper.IsValid(prefix))
        {
            prefix = GetBoolText(isNestedElement);
        }

        ElementWriter3 writer = context.GetLoader();
        // The start and end names are built by the same FormatQualifiedName call with the same
        // arguments, so the closing tag always matches the opening one.
        writer.WriteStartElement(FormatQualifiedName(prefix, StringTable2.Lookup(-2076322396)));
        // A fill whose type is 0 takes a separate path that casts it to PictureShape and writes a
        // digest element. Any other fill goes to NodeWriter.WriteNode, and so does a null fill,
        // because the first condition fails for it.
        if (instance.GetFill() != null && instance.GetFill().GetFillType() == 0)
        {
            NodeWriter.WriteDigestElement(StringTable2.Lookup(-2076887082), (PictureShape)instance.GetFill(), context);
        }
        else
        {
            NodeWriter.WriteNode(instance.GetFill(), context, false);
        }

        // Children come out in this fixed order: fill, outline, effects, scene, 3D shape, then
        // extension entries. Moving a call changes the child order in the output.
        ChartStringWriter.WriteOutline(StringTable2.Lookup(-2076319236), instance.GetLine(), context);
        DocumentElementWriter.WriteElement(instance.GetEffects(), context, false);
        ReportWriter2.WriteSection(instance.GetScene(), context, false);
        ReportWriter2.WriteModuleSection(instance.GetShape3D(), context, false);
        // Extension entries always take the prefix from GetBoolText(isNestedElement), not the
        // prefix parameter, so a caller-supplied prefix renames only the wrapping element.
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(FormatQualifiedName(prefix, StringTable2.Lookup(-2076322396)));
    }

    /// <summary>
    /// Writes a text-body element with three children: the named body-properties node, an empty
    /// element, and the single paragraph returned by GetParagraph. Legends, axes, labels, legend
    /// entries, categories and trendline sets all route their text properties through here. Null or
    /// IsEmpty input writes nothing.
    /// </summary>
    internal static void WriteChartAxisTitle(ChartAxis3 instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null || instance.IsEmpty())
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076322351), isNestedElement));
        NodeSerializer.WriteNamedNode(StringTable2.Lookup(-2076319645), instance.GetBodyProperties(), context);
        // The empty element is always written between the body properties and the paragraph.
        // WriteDataSequenceTree follows the same three-part pattern.
        writer.WriteEmptyElement(StringTable2.Lookup(-2076319588));
        NodeSerializer.WriteParagraph(instance.GetParagraph(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076322351), isNestedElement));
    }

    /// <summary>
    /// A true isDeleted suppresses the whole element, just like a null instance. In nested mode,
    /// position, alignment and overlay become attributes on the start element, unless
    /// omitAttributes is set. In non-nested mode, the layout and an overlay child element follow
    /// the text instead.
    /// </summary>
    internal static void WriteChartAxisFormat(ChartAxisBase instance, IDocumentContext2 context,
        bool isDeleted, bool isNestedElement, bool omitAttributes)
    {
        if (instance == null || isDeleted)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076873805), isNestedElement));
        // Attributes have to be written right after WriteStartElement, before any child, so this
        // block must stay ahead of WriteChartDataSequence.
        if (isNestedElement && !omitAttributes)
        {
            // Right and Center are treated as defaults and left out, while overlay is always
            // written. For example, position Right with alignment Left gives only the alignment
            // and overlay attributes.
            if (instance.GetPosition() != ChartLegendPosition.Right)
            {
                writer.WriteAttributeString(StringTable2.Lookup(-2076769932),
                    EnumNameTables.FormatNml(instance.GetPosition()));
            }

            if (instance.GetAlignment() != ChartAlignmentKind.Center)
            {
                writer.WriteAttributeString(StringTable2.Lookup(-2076325607),
                    EnumNameTables.FormatGsd(instance.GetAlignment()));
            }

            writer.WriteAttributeBool(StringTable2.Lookup(-2076325611), instance.GetOverlay());
        }

        // The text sequence comes first in both modes. WriteChartDataSequence writes nothing for a
        // null or empty rich text.
        WriteChartDataSequence(instance.GetText(), context, isNestedElement);
        if (!isNestedElement)
        {
            // WriteChartRichText writes an empty layout element even when GetLayout is null, so
            // non-nested output always contains a layout element.
            WriteChartRichText(GetBoolText(isNestedElement), instance.GetLayout(), context, isNestedElement);
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325611), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), instance.GetOverlay() });
        }

        WriteChartComponent(instance.GetShapeProperties(), context, isNestedElement);
        WriteChartAxisTitle(instance.GetTextProperties(), context, isNestedElement);
        // The cast to IListHolder selects that interface's TabStops for the extension entries.
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), ((IListHolder)instance).TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076873805), isNestedElement));
    }

    /// <summary>
    /// Chooses one of four outputs. Rich kind with no paragraphs writes nothing. Non-null runs
    /// write a formula block, whatever the kind. With null runs, Rich writes the text tree, nested
    /// mode writes the cache, and otherwise a single value element holds GetTextValue. For example,
    /// a non-rich value with null runs in non-nested mode gives the wrapper plus one value element.
    /// </summary>
    internal static void WriteChartDataSequence(FieldValue instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        // Checking for an empty Rich tree before opening the wrapper avoids emitting an empty
        // element. It also means GetTree must be non-null whenever the kind is Rich.
        if (instance.GetKind() == ChartSourceKind.Rich && instance.GetTree().GetParagraphs().Count == 0)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076766703), isNestedElement));
        if (instance.GetRuns() == null)
        {
            if (instance.GetKind() == ChartSourceKind.Rich)
            {
                WriteDataSequenceTree(instance, context, isNestedElement);
            }
            else if (isNestedElement)
            {
                WriteDataSequenceCache(instance, context);
            }
            else
            {
                writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076887474), isNestedElement),
                    instance.GetTextValue());
            }
        }
        else
        {
            // The formula block is always written in non-nested form here (false), whatever the
            // caller's mode.
            WriteChartFormulaBlock(instance.GetRuns(), context, false);
        }

        // Extension entries come last, after whichever content branch ran.
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076766703), isNestedElement));
    }

    /// <summary>
    /// Writes the rich text wrapper: body properties from the tree, the empty separator element,
    /// then every paragraph in list order. The caller has already made sure at least one paragraph
    /// exists.
    /// </summary>
    private static void WriteDataSequenceTree(FieldValue instance, IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325326), isNestedElement));
        NodeSerializer.WriteNamedNode(StringTable2.Lookup(-2076319645), instance.GetTree().GetBodyProperties(), context);
        writer.WriteEmptyElement(StringTable2.Lookup(-2076319588));
        foreach (NodeReference2 paragraph in instance.GetTree().GetParagraphs())
        {
            NodeSerializer.WriteParagraph(paragraph, context);
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325326), isNestedElement));
    }

    /// <summary>
    /// Always uses nested-mode names (true), because WriteChartDataSequence calls it only in nested
    /// mode. The formula-like child is written only when GetTable has valid text (checked inside
    /// WriteTextAndStyleElement). The value child is written only when BuildCachedText is non-null.
    /// </summary>
    private static void WriteDataSequenceCache(FieldValue instance, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325286), true));
        if (instance.GetTable() != null)
        {
            WriteTextAndStyleElement(BuildElementName(StringTable2.Lookup(-2076887042), true), instance.GetTable(), writer);
        }

        // BuildCachedText is called once for the test and again for the text, so both calls have
        // to yield the same string.
        if (instance.BuildCachedText() != null)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076887474), true));
            writer.WriteText(instance.BuildCachedText());
            writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076887474), true));
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325286), true));
    }

    /// <summary>
    /// Writes a named data-source element. A null cached table writes nothing, not even the
    /// wrapper. A non-empty raw table wins and is written as a formula block. A non-nested
    /// multi-level table is written twice inside a wrapper that carries the MarkupCompatibility
    /// namespace: as-is in a first branch tied to the Chart16Ac namespace, then as BuildTable() in
    /// a second branch. Every other case writes the cached table directly.
    /// </summary>
    internal static void WriteChartFormulaSource(string elementName, TableCache instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        ChartCacheTable table = instance.GetTable();
        if (table == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        // The raw table is tested before the table kind, so even a multi-level table is written as
        // a formula block whenever raw data exists. GetRawTable must be non-null.
        if (!instance.GetRawTable().IsEmpty())
        {
            WriteChartFormulaBlock(instance.GetRawTable(), context, isNestedElement);
        }
        else if (!isNestedElement && table.GetKind() == EntryKind2.MultiLevel)
        {
            // The namespace attribute goes on the wrapper before its first child element is
            // started.
            writer.WriteStartElement(StringTable2.Lookup(-2076319613));
            writer.WriteAttributeString(StringTable2.Lookup(-2076319575),
                NamespaceRegistry.LookupNamespace(OpenXmlPartKind.MarkupCompatibility, false));
            writer.WriteStartElement(StringTable2.Lookup(-2076319526));
            writer.WriteAttributeString(StringTable2.Lookup(-2076319542), StringTable2.Lookup(-2076319493));
            writer.WriteAttributeString(StringTable2.Lookup(-2076319497),
                NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Chart16Ac, false));
            // Auto naming with isReference false and non-nested mode maps the multi-level table to
            // its unprefixed special name in GetCacheTableElementName.
            WriteChartCacheTableAuto(table, context, false, false);
            writer.WriteEndElement(StringTable2.Lookup(-2076319526));
            writer.WriteStartElement(StringTable2.Lookup(-2076319515));
            // The second branch writes whatever BuildTable returns. Its own kind decides its
            // element name, and a kind GetCacheTableElementName does not handle throws
            // ArgumentException.
            WriteChartCacheTableAuto(instance.BuildTable(), context, false, false);
            writer.WriteEndElement(StringTable2.Lookup(-2076319515));
            writer.WriteEndElement(StringTable2.Lookup(-2076319613));
        }
        else
        {
            // Non-reference naming is used here, unlike WriteChartFormulaBlock, which passes
            // isReference true for the cache inside a formula.
            WriteChartCacheTableAuto(table, context, false, isNestedElement);
        }

        writer.WriteEndElement(elementName);
    }

    /// <summary>
    /// Writes a layout element inside an outer element named from the prefix. A null instance still
    /// produces the outer element, empty. Otherwise the inner element holds, in order: the layout
    /// target (only when it is 0), four mode elements (each skipped when Factor), the X/Y pair,
    /// width, height, and extension entries.
    /// </summary>
    internal static void WriteChartRichText(string prefix, ChartRichText instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        if (instance == null)
        {
            // The outer name comes from string.Format of a looked-up pattern with the prefix, not
            // from BuildElementName, so a data-label caller's custom prefix reaches this name.
            writer.WriteEmptyElement(string.Format(StringTable2.Lookup(-2076318965), prefix));
            return;
        }

        writer.WriteStartElement(string.Format(StringTable2.Lookup(-2076318965), prefix));
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076324920), isNestedElement));
        // The layout target is written only when it equals 0, and any other value is left out. Its
        // text comes from EnumNameTables.FormatUth.
        if (instance.GetLayoutTarget() == 0)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325363), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatUth(instance.GetLayoutTarget()) });
        }

        // WriteEnumValueAttribute skips ChartEnumValue.Factor. For example, if only the Y mode
        // differs from Factor, only the Y mode element appears.
        WriteEnumValueAttribute(instance.GetXMode(), writer, BuildElementName(StringTable2.Lookup(-2076324891), isNestedElement));
        WriteEnumValueAttribute(instance.GetYMode(), writer, BuildElementName(StringTable2.Lookup(-2076325359), isNestedElement));
        WriteEnumValueAttribute(instance.GetWidthMode(), writer, BuildElementName(StringTable2.Lookup(-2076324887), isNestedElement));
        WriteEnumValueAttribute(instance.GetHeightMode(), writer, BuildElementName(StringTable2.Lookup(-2076324867), isNestedElement));
        // X and Y are written as a pair: if either is set, both are emitted, and an unset one is
        // written with whatever GetX or GetY returns. Both pass through
        // NumberFormatter3.FormatDouble.
        if (instance.HasX() || instance.HasY())
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076896511), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.GetX()) });
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076887426), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.GetY()) });
        }

        // Width and height are independent: each appears only when its own Has flag is true.
        if (instance.HasWidth())
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076887482), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.GetWidth()) });
        }

        if (instance.HasHeight())
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076887050), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.GetHeight()) });
        }

        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076324920), isNestedElement));
        writer.WriteEndElement(string.Format(StringTable2.Lookup(-2076318965), prefix));
    }

    /// <summary>
    /// Emits an element with a single value attribute only when the flag is true, so false produces
    /// no output at all. The boolean itself is handed to WriteElementWithAttributes for formatting.
    /// </summary>
    internal static void WriteBoolAttribute(string elementName, bool value, ElementWriter3 writer)
    {
        if (value)
        {
            writer.WriteElementWithAttributes(elementName, new object[] { StringTable2.Lookup(-2076800189), value });
        }
    }

    /// <summary>
    /// Values that MathUtil.IsZero accepts are left out. Others are formatted with
    /// NumberFormatter3.FormatShortDouble, unlike most numbers in this class, which use
    /// FormatDouble.
    /// </summary>
    internal static void WriteDoubleAttribute(string elementName, double value, ElementWriter3 writer)
    {
        if (!MathUtil.IsZero(value))
        {
            writer.WriteElementWithAttributes(elementName,
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatShortDouble(value) });
        }
    }

    /// <summary>
    /// Writes a ChartErrorBars instance under the caller's element name, unprefixed. Null or
    /// IsEmpty input writes nothing. The thickness child and the picture options appear only in
    /// non-nested mode. Shape properties and extension entries appear in both modes.
    /// </summary>
    internal static void WriteChartLayoutInfo(string elementName, ChartErrorBars instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null || instance.IsEmpty())
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        // Thickness is written only when HasThickness reports it set, and the raw value goes to
        // the writer unformatted.
        if (!isNestedElement && instance.HasThickness())
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325065), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), instance.GetThickness() });
        }

        WriteChartComponent(instance.GetShapeProperties(), context, isNestedElement);
        if (!isNestedElement)
        {
            WriteChartLineFormat(instance.GetPictureOptions(), writer, isNestedElement);
        }

        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(elementName);
    }

    /// <summary>
    /// Writes the line/picture format element. The three flags IsClosed, IsReady and IsDirty each
    /// appear only when true, through WriteBoolAttribute. The settings element is always written,
    /// formatted by FormatUkm. Scale appears only when not zero and is passed as a raw value.
    /// </summary>
    internal static void WriteChartLineFormat(RenderState4 instance, ElementWriter3 writer, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325081), isNestedElement));
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076324533), isNestedElement), instance.IsClosed(), writer);
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076324486), isNestedElement), instance.IsReady(), writer);
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076324497), isNestedElement), instance.IsDirty(), writer);
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324452), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatUkm(instance.GetSettings()) });
        if (!MathUtil.IsZero(instance.GetScale()))
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324480), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), instance.GetScale() });
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325081), isNestedElement));
    }

    /// <summary>
    /// A null legend, or one whose HasContent is false, writes nothing. Nested mode puts side
    /// position, alignment and overlay on the start element as attributes. Non-nested mode writes a
    /// position child, the formatted legend entries, the layout and an overlay child. Both modes
    /// end with shape properties, text properties and extensions.
    /// </summary>
    internal static void WriteChartLegend(ChartLegend instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null || !instance.HasContent())
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325595), isNestedElement));
        if (isNestedElement)
        {
            // The defaults are the same as in WriteChartAxisFormat: Right and Center are omitted,
            // and overlay is always written.
            if (instance.GetSidePosition() != ChartLegendPosition.Right)
            {
                writer.WriteAttributeString(StringTable2.Lookup(-2076769932),
                    EnumNameTables.FormatNml(instance.GetSidePosition()));
            }

            if (instance.GetAlignment() != ChartAlignmentKind.Center)
            {
                writer.WriteAttributeString(StringTable2.Lookup(-2076325607),
                    EnumNameTables.FormatGsd(instance.GetAlignment()));
            }

            writer.WriteAttributeBool(StringTable2.Lookup(-2076325611), instance.Overlay);
        }
        else
        {
            // Non-nested output always carries a position, taken from the Position property
            // through FormatLegendPosition rather than from GetSidePosition.
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325579), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatLegendPosition(instance.Position) });
            // WriteChartLegendEntry skips entries without formatting, so only changed entries
            // reach the output.
            foreach (ChartLegendEntry entry in instance.LegendEntries.GetEntries())
            {
                WriteChartLegendEntry(entry, context, isNestedElement);
            }

            WriteChartRichText(GetBoolText(isNestedElement), instance.GetLayout(), context, isNestedElement);
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325611), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), instance.Overlay });
        }

        WriteChartComponent(instance.GetShapeProperties(), context, isNestedElement);
        WriteChartAxisTitle(instance.GetTextProperties(), context, isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), ((IListHolder)instance).TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325595), isNestedElement));
    }

    /// <summary>
    /// Nothing is written unless HasAnyOption is true. After that the wrapper is written and each
    /// of the five options appears only when true, so the wrapper can hold any subset of them.
    /// </summary>
    internal static void WriteChartDataTableOptions(FlagSet4 instance, ElementWriter3 writer, bool isNestedElement)
    {
        if (instance == null || !instance.HasAnyOption())
        {
            return;
        }

        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325839), isNestedElement));
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076325384), isNestedElement), instance.GetOption1(), writer);
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076845571), isNestedElement), instance.GetOption2(), writer);
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076325394), isNestedElement), instance.GetOption3(), writer);
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076325859), isNestedElement), instance.GetOption4(), writer);
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076325875), isNestedElement), instance.GetOption5(), writer);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325839), isNestedElement));
    }

    /// <summary>
    /// Writes a number-format element carrying two attributes. A null or empty GetFormatCode is
    /// replaced by a fixed looked-up default string, so the format attribute is always present.
    /// GetSourceLinked goes through WriteAttributeValue as is.
    /// </summary>
    internal static void WriteChartFontSettings(ChartFontSettings instance, ElementWriter3 writer, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076322747), isNestedElement));
        writer.WriteAttributeString(StringTable2.Lookup(-2076325046),
            !string.IsNullOrEmpty(instance.GetFormatCode()) ? instance.GetFormatCode() : StringTable2.Lookup(-2076775080));
        writer.WriteAttributeValue(StringTable2.Lookup(-2076324999), instance.GetSourceLinked());
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076322747), isNestedElement));
    }

    /// <summary>
    /// Expects a non-null collection: GetSettings is called on it before anything else. The element
    /// name differs between modes. For example, in nested mode with visible label 0 and hidden
    /// label 2, the output is the label element for 0, then the collection settings, then a
    /// separate element carrying index 2.
    /// </summary>
    internal static void WriteChartDataLabelCollection(ChartDataLabelCollection instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        ChartDataLabelSettings settings = instance.GetSettings();
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(
            isNestedElement ? StringTable2.Lookup(-2076326857) : StringTable2.Lookup(-2076327333), isNestedElement));
        if (isNestedElement)
        {
            // Settings values are boxed objects, and null means unset. When set, the value is cast
            // to ChartDataLabelPosition, so any other type throws InvalidCastException.
            object position = settings.GetValue(DataLabelPart.Position);
            if (position != null)
            {
                writer.WriteAttributeString(StringTable2.Lookup(-2076769932),
                    EnumNameTables.FormatChartDataLabelPosition((ChartDataLabelPosition)position));
            }
        }

        // The same list is walked twice in nested mode: first for the labels themselves, then for
        // the hidden ones.
        List<ChartDataLabel> labels = instance.GetLabels();
        foreach (ChartDataLabel label in labels)
        {
            // In nested mode, WriteChartDataLabel skips hidden labels. The second loop below
            // records them instead.
            WriteChartDataLabel(label, context, isNestedElement);
        }

        // Collection-level settings pass isHidden false, so in non-nested mode the text and show
        // flags are never suppressed here.
        WriteDataLabelSettings(GetBoolText(isNestedElement), instance.GetSettings(), context, isNestedElement, false);
        if (isNestedElement)
        {
            foreach (ChartDataLabel label in labels)
            {
                // Each hidden label becomes an element with only its Index as an attribute. The
                // name uses nested mode, matching the only branch that reaches it.
                if (label.IsHidden)
                {
                    writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324790), true),
                        new object[] { StringTable2.Lookup(-2076325552), label.Index });
                }
            }
        }

        writer.WriteEndElement(BuildElementName(
            isNestedElement ? StringTable2.Lookup(-2076326857) : StringTable2.Lookup(-2076327333), isNestedElement));
    }

    /// <summary>
    /// Wraps the settings' shape properties and the holder's extension entries in an element named
    /// from elementName. The prefix for that name is chosen by isNestedElement. A null holder
    /// writes nothing.
    /// </summary>
    internal static void WriteChartElementBlock(string elementName, SettingsHolder2 instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        context.GetLoader().WriteStartElement(BuildElementName(elementName, isNestedElement));
        WriteChartComponent(instance.GetSettings(), context, isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        context.GetLoader().WriteEndElement(BuildElementName(elementName, isNestedElement));
    }

    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, output is skipped when the instance is null, or when
    /// it is empty and writeIfEmpty is false. With writeIfEmpty true and an empty instance, the
    /// wrapper is written, but WriteChartComponent's own empty check leaves it without children.
    /// elementName is used exactly as passed.
    /// </summary>
    internal static void WriteNamedChartComponent(string elementName, AttributeValue instance,
        IDocumentContext2 context, bool writeIfEmpty, bool isNestedElement)
    {
        if (instance == null || instance.IsEmpty() && !writeIfEmpty)
        {
            return;
        }

        context.GetLoader().WriteStartElement(elementName);
        WriteChartComponent(instance, context, isNestedElement);
        context.GetLoader().WriteEndElement(elementName);
    }

    /// <summary>
    /// No wrapper element is written: each data point with formatting gets its own element, and
    /// other points are skipped entirely. Nested mode writes only the index attribute, shape
    /// properties and extensions. Non-nested mode writes the full part list. GetParentChart must be
    /// non-null.
    /// </summary>
    internal static void WriteChartSeriesPoints(ChartSeries instance, IDocumentContext2 context, bool isNestedElement)
    {
        // Whether the chart kind supports invert-if-negative is computed once, before the loop,
        // and shared by every point.
        bool isInvertSupported = ChartDataPointCollection.IsInvertIfNegativeSupported(
            instance.GetParentChart().GetChartKind());
        ElementWriter3 writer = context.GetLoader();
        foreach (ChartDataPoint point in instance.DataPoints.GetPoints())
        {
            if (point.HasFormatting())
            {
                writer.WriteStartElement(BuildElementName(
                    isNestedElement ? StringTable2.Lookup(-2076326459) : StringTable2.Lookup(-2076326449), isNestedElement));
                ChartDataPointPart parts = point.GetParts();
                if (isNestedElement)
                {
                    // The index is written as an attribute in nested mode, before any child
                    // element. Non-nested mode writes it as the first child part instead.
                    writer.WriteAttributeInt(StringTable2.Lookup(-2076325552), point.Index);
                }
                else
                {
                    WriteDataPointPart(parts, Orientation2.Index, context, isNestedElement);
                    // The invert-if-negative child is written when the chart kind supports it or
                    // the point has an explicit part. Its value always comes from the
                    // InvertIfNegative property, not from the stored part. This branch is the only
                    // place that part reaches the output, because WriteDataPointPart is never
                    // called with it here.
                    if (isInvertSupported || point.GetParts().HasPart(Orientation2.InvertIfNegative))
                    {
                        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324574), false),
                            new object[] { StringTable2.Lookup(-2076800189), point.InvertIfNegative });
                    }

                    // The remaining non-nested parts follow in this fixed order, and each is
                    // skipped when unset.
                    WriteDataPointPart(parts, Orientation2.Bubble3D, context, isNestedElement);
                    WriteDataPointPart(parts, Orientation2.Explosion, context, isNestedElement);
                    WriteDataPointPart(parts, Orientation2.Marker, context, isNestedElement);
                    WriteDataPointPart(parts, Orientation2.PictureOptions, context, isNestedElement);
                }

                WriteDataPointPart(parts, Orientation2.ShapeProperties, context, isNestedElement);
                WriteDataPointPart(parts, Orientation2.Extensions, context, isNestedElement);
                writer.WriteEndElement(BuildElementName(
                    isNestedElement ? StringTable2.Lookup(-2076326459) : StringTable2.Lookup(-2076326449), isNestedElement));
            }
        }
    }

    /// <summary>
    /// Expects a non-null marker. A marker with no parts writes nothing. Otherwise symbol, size,
    /// shape properties and extensions are written in that order, and WriteMarkerPart skips each
    /// one that is unset.
    /// </summary>
    internal static void WriteChartMarker(ChartMarker instance, IDocumentContext2 context, bool isNestedElement)
    {
        ChartMarkerPart parts = instance.GetParts();
        if (parts.GetCount() == 0)
        {
            return;
        }

        context.GetLoader().WriteStartElement(BuildElementName(StringTable2.Lookup(-2076323651), isNestedElement));
        WriteMarkerPart(parts, ChartMarkerProperty.Symbol, context, isNestedElement);
        WriteMarkerPart(parts, ChartMarkerProperty.Size, context, isNestedElement);
        WriteMarkerPart(parts, ChartMarkerProperty.ShapeProperties, context, isNestedElement);
        WriteMarkerPart(parts, ChartMarkerProperty.Extensions, context, isNestedElement);
        context.GetLoader().WriteEndElement(BuildElementName(StringTable2.Lookup(-2076323651), isNestedElement));
    }

    /// <summary>
    /// A null instance writes nothing. The direction is written only when it is not JtdKind.None.
    /// Bar type, value type and no-end-cap are always written. Plus and minus are written through
    /// WriteChartFormulaSource, which skips a source whose cached table is null. The value is
    /// written only when not zero. GetPlus and GetMinus must be non-null.
    /// </summary>
    internal static void WriteChartDataLabelOptions(ChartDataLabelOptions instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076324041), isNestedElement));
        if (instance.GetDirection() != JtdKind.None)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324085), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatJtd(instance.GetDirection()) });
        }

        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324619), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatUmd(instance.GetBarType()) });
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324636), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatUwk(instance.GetValueType()) });
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324090), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), instance.GetNoEndCap() });
        WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076887630), isNestedElement),
            instance.GetPlus().GetSource(), context, isNestedElement);
        WriteChartFormulaSource(BuildElementName(StringTable2.Lookup(-2076890459), isNestedElement),
            instance.GetMinus().GetSource(), context, isNestedElement);
        if (!MathUtil.IsZero(instance.GetValue()))
        {
            // This element's name reuses the same lookup key that every other element in this
            // class uses for its value attribute name.
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076800189), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), instance.GetValue() });
        }

        WriteChartComponent(instance.GetShapeProperties(), context, isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076324041), isNestedElement));
    }

    /// <summary>
    /// Writes one element per item in list order, with no outer wrapper. An empty list therefore
    /// writes nothing, and a null list throws. Inside each element the parts follow a fixed order,
    /// and WriteSeriesPart skips unset ones.
    /// </summary>
    internal static void WriteChartSeriesList(IList<AxisValueSet> items, IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        foreach (AxisValueSet item in items)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076324349), isNestedElement));
            ChartSeriesPart part = item.GetPart();
            WriteSeriesPart(part, SeriesPartKind.Name, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.ShapeProperties, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.TrendlineType, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.Order, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.Period, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.Forward, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.Backward, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.Intercept, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.DisplayRSquared, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.DisplayEquation, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.Label, context, isNestedElement);
            WriteSeriesPart(part, SeriesPartKind.Extensions, context, isNestedElement);
            writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076324349), isNestedElement));
        }
    }

    /// <summary>
    /// A null layout writes nothing. Rotation X, rotation Y and right-angle axes are always
    /// written. Height percent and depth percent appear only when they differ from 100, and
    /// perspective only when it differs from 30. For example, height 100, depth 200 and perspective
    /// 30 give only the depth element among those three.
    /// </summary>
    internal static void WriteChartAxisBounds(ChartContext2 instance, IDocumentContext2 context, bool isNestedElement)
    {
        ChartAxisLayout layout = instance.GetLayout();
        if (layout == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325427), isNestedElement));
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325413), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), layout.GetRotationX() });
        WriteDoubleAttributeIfNotDefault(BuildElementName(StringTable2.Lookup(-2076325495), isNestedElement),
            layout.GetHeightPercent(), 100d, writer);
        int rotationY = layout.GetRotationY();
        // For a Pie3D chart whose rotation Y was never explicitly set, 0 is written no matter what
        // GetRotationY returns. For example, an unset value of 20 still writes 0.
        // GetChartSpace().GetChart() must be non-null.
        if (instance.GetChartSpace().GetChart().GetChartKind() == OpaqueKind.Pie3D && !layout.IsRotationYSet())
        {
            rotationY = 0;
        }

        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325424), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), rotationY });
        WriteDoubleAttributeIfNotDefault(BuildElementName(StringTable2.Lookup(-2076325532), isNestedElement),
            layout.GetDepthPercent(), 100d, writer);
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325464), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), layout.GetRightAngleAxes() });
        WriteDoubleAttributeIfNotDefault(BuildElementName(StringTable2.Lookup(-2076325446), isNestedElement),
            layout.GetPerspective(), 30d, writer);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), layout.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325427), isNestedElement));
    }

    /// <summary>
    /// A non-null collection always writes its wrapper, even when it holds no entries. Each entry
    /// writes its index, shape properties, text properties, marker, data label and extensions. The
    /// marker must be non-null, because WriteChartMarker calls GetParts on it directly.
    /// </summary>
    internal static void WriteChartCategoryCollection(ChartCategoryCollection instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325505), isNestedElement));
        foreach (ChartCategoryEntry entry in instance.GetItems().GetEntries())
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325554), isNestedElement));
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325552), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), entry.GetIndex() });
            WriteChartComponent(entry.GetShapeProperties(), context, isNestedElement);
            WriteChartAxisTitle(entry.GetTextProperties(), context, isNestedElement);
            WriteChartMarker(entry.GetMarker(), context, isNestedElement);
            WriteChartDataLabel(entry.GetDataLabel(), context, isNestedElement);
            ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), entry.TabStops(), context);
            writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325554), isNestedElement));
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325505), isNestedElement));
    }

    /// <summary>
    /// Writes the label as element text, the level as a value attribute, then extension entries.
    /// The label string goes to WriteElementString unchecked.
    /// </summary>
    internal static void WriteChartDataPointFormat(StyleState instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325796), isNestedElement));
        writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076914704), isNestedElement), instance.GetLabel());
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325856), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), instance.GetLevel() });
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325796), isNestedElement));
    }

    /// <summary>
    /// The element name differs between modes. A unit of None writes no unit information. In nested
    /// mode a built-in unit becomes an attribute and Custom writes nothing here. In non-nested mode
    /// a built-in unit becomes a child, and Custom becomes a child holding
    /// FormatDouble(CustomUnit). The display unit label and extension entries follow in both modes.
    /// </summary>
    internal static void WriteAxisDisplayUnit(AxisDisplayUnit instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null || !instance.HasSettings())
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        // The name is chosen once and reused for the end element, so both tags match.
        string elementName = isNestedElement ? StringTable2.Lookup(-2076904209) : StringTable2.Lookup(-2076321980);
        writer.WriteStartElement(BuildElementName(elementName, isNestedElement));
        if (instance.Unit != AxisBuiltInUnit.None)
        {
            if (isNestedElement)
            {
                if (instance.Unit != AxisBuiltInUnit.Custom)
                {
                    writer.WriteAttributeString(StringTable2.Lookup(-2076324968),
                        EnumNameTables.FormatAxisBuiltInUnit(instance.Unit));
                }
            }
            else if (instance.Unit != AxisBuiltInUnit.Custom)
            {
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324971), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatAxisBuiltInUnit(instance.Unit) });
            }
            else
            {
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324933), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.CustomUnit) });
            }
        }

        WriteChartAxisBase(instance.GetDisplayUnitLabel(), context, isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), ((IListHolder)instance).TabStops(), context);
        writer.WriteEndElement(BuildElementName(elementName, isNestedElement));
    }

    /// <summary>
    /// Expects a non-null instance. The children come out in this order: log base (only for a
    /// logarithmic scale), orientation (always), maximum, minimum. Each bound is written only when
    /// it is not auto. For example, a linear axis with an auto minimum and a maximum of 10 writes
    /// the orientation and the maximum.
    /// </summary>
    internal static void WriteAxisScaling(AxisScaling instance, IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076322814), isNestedElement));
        if (instance.Type == AxisScaleType.Logarithmic)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325010), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.LogBase) });
        }

        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076906695), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatGh(instance.GetOrientation()) });
        if (!instance.Maximum.IsAuto)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076906731), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.Maximum.Value) });
        }

        if (!instance.Minimum.IsAuto)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076906749), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), NumberFormatter3.FormatDouble(instance.Minimum.Value) });
        }

        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), ((IListHolder)instance).TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076322814), isNestedElement));
    }

    /// <summary>
    /// A null table, or one with a count of 0, writes nothing. Each entry writes its index and its
    /// shape properties inside its own element.
    /// </summary>
    internal static void WriteChartSeriesTable(ItemTable instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null || instance.GetCount() == 0)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325666), isNestedElement));
        foreach (ChartSeriesEntry entry in instance.GetEntries())
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325716), isNestedElement));
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325552), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), entry.GetIndex() });
            WriteChartComponent(entry.GetShapeProperties(), context, isNestedElement);
            writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325716), isNestedElement));
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325666), isNestedElement));
    }

    /// <summary>
    /// The array must be non-null. An empty array still writes the wrapper, with no children. Each
    /// value, duplicates included, becomes one child in array order.
    /// </summary>
    internal static void WriteIntArray(int[] values, ElementWriter3 writer, bool isNestedElement)
    {
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325700), isNestedElement));
        foreach (int value in values)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325746), isNestedElement),
                new object[] { StringTable2.Lookup(-2076800189), value });
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325700), isNestedElement));
    }

    /// <summary>
    /// A null or IsEmpty instance writes nothing. The gap width is always written. Up bars and down
    /// bars pass their forced flags as writeIfEmpty, so a forced but empty bar set still writes its
    /// wrapper element.
    /// </summary>
    internal static void WriteChartAxisBlock(ChartAreaFormat instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null || instance.IsEmpty())
        {
            return;
        }

        context.GetLoader().WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325729), isNestedElement));
        context.GetLoader().WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325773), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), instance.GetGapWidth() });
        WriteNamedChartComponent(BuildElementName(StringTable2.Lookup(-2076325780), isNestedElement),
            instance.GetUpBars(), context, instance.IsUpBarsForced(), isNestedElement);
        WriteNamedChartComponent(BuildElementName(StringTable2.Lookup(-2076325822), isNestedElement),
            instance.GetDownBars(), context, instance.IsDownBarsForced(), isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        context.GetLoader().WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325729), isNestedElement));
    }

    /// <summary>
    /// The element name comes from the cache kind through GetEntryKindElementName, which throws
    /// ArgumentException for Formula in non-nested mode and for unknown kinds. GetCache must be
    /// non-null. Nested mode writes a dimension attribute, the formula and number format with their
    /// styles, and cache rows, but no extension entries. Non-nested mode writes the formula text,
    /// the cache table with isReference true, and extension entries.
    /// </summary>
    private static void WriteChartFormulaBlock(ChartFormulaBlock instance, IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        string elementName = GetEntryKindElementName(instance.GetCache().GetKind(), isNestedElement);
        writer.WriteStartElement(elementName);
        if (isNestedElement)
        {
            // This attribute must come before the children written below, because attributes
            // belong to the element that is still open.
            writer.WriteAttributeString(StringTable2.Lookup(-2076907344),
                EnumNameTables.FormatDae(instance.GetDimensionType()));
            WriteTextAndStyleElement(BuildElementName(StringTable2.Lookup(-2076887042), isNestedElement),
                instance.GetFormula(), writer);
            WriteTextAndStyleElement(BuildElementName(StringTable2.Lookup(-2076325274), isNestedElement),
                instance.GetNumberFormat(), writer);
            WriteCacheRows(instance.GetCache(), writer, isNestedElement);
        }
        else
        {
            // In non-nested mode GetFormula must be non-null, because its text is read without a
            // check.
            writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076887042), isNestedElement),
                instance.GetFormula().GetText());
            WriteChartCacheTableAuto(instance.GetCache(), context, true, isNestedElement);
            ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        }

        writer.WriteEndElement(elementName);
    }

    /// <summary>
    /// A null holder, or text that StringHelper.IsValid rejects, writes nothing. A style of 0 is
    /// left out. The element is closed with the parameterless WriteEndElement, unlike most methods
    /// here, which pass the name again.
    /// </summary>
    private static void WriteTextAndStyleElement(string elementName, TextAndStyleHolder instance, ElementWriter3 writer)
    {
        if (instance == null || !StringHelper.IsValid(instance.GetText()))
        {
            return;
        }

        writer.WriteStartElement(elementName);
        if (instance.GetStyle() != 0)
        {
            writer.WriteAttributeString(StringTable2.Lookup(-2076849706), EnumNameTables.FormatEp(instance.GetStyle()));
        }

        writer.WriteText(instance.GetText());
        writer.WriteEndElement();
    }

    /// <summary>
    /// Text and Number use the same base name in both modes, and only the prefix differs.
    /// MultiLevel uses a different base name in each mode. Formula is accepted only in nested mode.
    /// Any other kind throws ArgumentException with the same looked-up message.
    /// </summary>
    private static string GetEntryKindElementName(EntryKind2 kind, bool isNestedElement)
    {
        switch (kind)
        {
            case EntryKind2.Text:
                return BuildElementName(StringTable2.Lookup(-2076325329), isNestedElement);

            case EntryKind2.Number:
                return BuildElementName(StringTable2.Lookup(-2076325148), isNestedElement);

            case EntryKind2.MultiLevel:
                return BuildElementName(
                    isNestedElement ? StringTable2.Lookup(-2076325143) : StringTable2.Lookup(-2076325178), isNestedElement);

            case EntryKind2.Formula:
                if (isNestedElement)
                {
                    return BuildElementName(StringTable2.Lookup(-2076325173), isNestedElement);
                }

                throw new ArgumentException(StringTable2.Lookup(-2076318918));

            default:
                throw new ArgumentException(StringTable2.Lookup(-2076318918));
        }
    }

    /// <summary>
    /// A null table, a count of 0 or less, or kind None writes nothing. A format code child appears
    /// only for Number tables with valid code. The count child is always written. MultiLevel tables
    /// write rows through WriteCacheRows in non-nested form. Other kinds write points from 0 to
    /// count minus 1 and skip null slots. For example, a count of 3 with slot 1 null writes points
    /// 0 and 2.
    /// </summary>
    internal static void WriteChartCacheTable(string elementName, ChartCacheTable instance,
        IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null || instance.GetCount() <= 0 || instance.GetKind() == EntryKind2.None)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(elementName);
        if (instance.GetKind() == EntryKind2.Number && StringHelper.IsValid(instance.GetFormatCode()))
        {
            writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076325046), isNestedElement),
                instance.GetFormatCode());
        }

        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324585), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), instance.GetCount() });
        if (instance.GetKind() == EntryKind2.MultiLevel)
        {
            // Rows are always written in non-nested form here, whatever isNestedElement is, so
            // WriteCacheRows measures them from the point values.
            WriteCacheRows(instance, writer, false);
        }
        else
        {
            // This loop is bounded by GetCount. WriteCacheRows instead goes up to GetMaxIndex.
            for (int i = 0; i < instance.GetCount(); i++)
            {
                DataPoint point = instance[i];
                if (point != null)
                {
                    WriteDataPoint(point, writer, isNestedElement);
                }
            }
        }

        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(elementName);
    }

    private static void WriteChartCacheTableAuto(ChartCacheTable table, IDocumentContext2 context,
        bool isReference, bool isNestedElement)
    {
        // The element name is computed before WriteChartCacheTable's own checks run. A table of a
        // kind GetCacheTableElementName does not handle, such as None, throws here before the
        // early return could skip it.
        WriteChartCacheTable(GetCacheTableElementName(table, isReference, isNestedElement), table, context, isNestedElement);
    }

    /// <summary>
    /// Text and Number choose between two names based on isReference. MultiLevel returns an
    /// unprefixed name only when it is neither a reference nor nested, and a prefixed name
    /// otherwise. Any other kind throws ArgumentException. The table must be non-null.
    /// </summary>
    private static string GetCacheTableElementName(ChartCacheTable table, bool isReference, bool isNestedElement)
    {
        switch (table.GetKind())
        {
            case EntryKind2.Text:
                return BuildElementName(
                    isReference ? StringTable2.Lookup(-2076325219) : StringTable2.Lookup(-2076323978), isNestedElement);

            case EntryKind2.Number:
                return BuildElementName(
                    isReference ? StringTable2.Lookup(-2076325234) : StringTable2.Lookup(-2076323999), isNestedElement);

            case EntryKind2.MultiLevel:
                if (!isReference && !isNestedElement)
                {
                    return StringTable2.Lookup(-2076318902);
                }

                return BuildElementName(StringTable2.Lookup(-2076325214), isNestedElement);

            default:
                throw new ArgumentException(StringTable2.Lookup(-2076318857));
        }
    }

    /// <summary>
    /// Writes a row-major grid. In nested mode the row count is the number of level entries. In
    /// non-nested mode it is the longest value list among the points. Each row then writes one
    /// point element per column index that has a value at that row. For example, two non-nested
    /// points with 3 and 1 values give 3 rows: row 0 holds both points, and rows 1 and 2 hold only
    /// the first.
    /// </summary>
    private static void WriteCacheRows(ChartCacheTable table, ElementWriter3 writer, bool isNestedElement)
    {
        int rowCount = 0;
        if (isNestedElement)
        {
            rowCount = table.GetLevelEntries().Count;
        }
        else
        {
            // Every enumerated item is cast to SingleLevelSeriesValues, and a different type
            // throws InvalidCastException. An empty table gives 0 rows and no output.
            foreach (DataPoint point in table)
            {
                rowCount = Math.Max(((SingleLevelSeriesValues)point).GetValues().Count, rowCount);
            }
        }

        for (int row = 0; row < rowCount; row++)
        {
            writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076770001), isNestedElement));
            if (isNestedElement)
            {
                // Level entries are indexed by row. A null entry still produces the row element,
                // just without the three attributes.
                ColorEntry entry = table.GetLevelEntries()[row];
                if (entry != null)
                {
                    writer.WriteAttributeInt(StringTable2.Lookup(-2076324585), entry.GetIndex());
                    writer.WriteAttributeString(StringTable2.Lookup(-2076325046), entry.GetLabel());
                    writer.WriteAttributeString(StringTable2.Lookup(-2076914704), entry.GetAlias());
                }
            }

            // Columns run from 0 through GetMaxIndex inclusive. Each slot is cast to
            // ChartCacheRow, and null slots, or rows shorter than the current row, are skipped.
            for (int index = 0; index <= table.GetMaxIndex(); index++)
            {
                ChartCacheRow cacheRow = (ChartCacheRow)table[index];
                if (cacheRow != null && cacheRow.GetValues().Count > row && cacheRow.GetValues()[row] != null)
                {
                    writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076874063), isNestedElement));
                    writer.WriteAttributeInt(StringTable2.Lookup(-2076325552), cacheRow.GetIndex());
                    if (isNestedElement)
                    {
                        // In nested mode, a MultiLevel value is written as a string. Any other
                        // kind unboxes the value as double and formats it with FormatCacheValue,
                        // so a value boxed as another type throws. In non-nested mode the value is
                        // always cast to string and placed in a value child.
                        writer.WriteText(table.GetKind() == EntryKind2.MultiLevel
                            ? (string)cacheRow.GetValues()[row]
                            : NumberFormatter3.FormatCacheValue((double)cacheRow.GetValues()[row]));
                    }
                    else
                    {
                        writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076887474), isNestedElement),
                            (string)cacheRow.GetValues()[row]);
                    }

                    writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076874063), isNestedElement));
                }
            }

            writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076770001), isNestedElement));
        }
    }

    /// <summary>
    /// Kind None writes nothing. Every other kind gets an element with an index attribute. Text
    /// adds a value child holding Text(). Number casts the point to FormattedValue and adds an
    /// optional format attribute, then a value child. Other kinds, such as MultiLevel, produce only
    /// the element and its index.
    /// </summary>
    private static void WriteDataPoint(DataPoint point, ElementWriter3 writer, bool isNestedElement)
    {
        if (point.GetKind() == EntryKind2.None)
        {
            return;
        }

        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076874063), isNestedElement));
        writer.WriteAttributeInt(StringTable2.Lookup(-2076325552), point.GetIndex());
        if (point.GetKind() == EntryKind2.Text)
        {
            writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076887474), isNestedElement), point.Text());
        }

        if (point.GetKind() == EntryKind2.Number)
        {
            FormattedValue value = (FormattedValue)point;
            // The format attribute is written before the value child, as attributes require, and
            // only when the text passes StringHelper.IsValid.
            if (StringHelper.IsValid(value.GetFormatText()))
            {
                writer.WriteAttributeString(StringTable2.Lookup(-2076325046), value.GetFormatText());
            }

            // NaN is written as a fixed looked-up string rather than a formatted number. Any other
            // value goes through FormatDouble.
            writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076887474), isNestedElement),
                double.IsNaN(value.RawValue()) ? StringTable2.Lookup(-2076762826) : NumberFormatter3.FormatDouble(value.RawValue()));
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076874063), isNestedElement));
    }

    /// <summary>
    /// ChartEnumValue.Factor writes nothing. Any other value writes an element whose value
    /// attribute holds FormatJrl of the value.
    /// </summary>
    private static void WriteEnumValueAttribute(ChartEnumValue value, ElementWriter3 writer, string elementName)
    {
        if (value == ChartEnumValue.Factor)
        {
            return;
        }

        writer.WriteElementWithAttributes(elementName,
            new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatJrl(value) });
    }

    /// <summary>
    /// The entry must be non-null. An entry without formatting is skipped. Otherwise the output is
    /// its index, the hidden flag (only when true), text properties and extension entries.
    /// </summary>
    private static void WriteChartLegendEntry(ChartLegendEntry entry, IDocumentContext2 context, bool isNestedElement)
    {
        if (!entry.HasFormatting())
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076325625), isNestedElement));
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325552), isNestedElement),
            new object[] { StringTable2.Lookup(-2076800189), entry.GetEntryIndex() });
        WriteBoolAttribute(BuildElementName(StringTable2.Lookup(-2076322742), isNestedElement), entry.IsHidden, writer);
        WriteChartAxisTitle(entry.GetTextProperties(), context, isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), ((IListHolder)entry).TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076325625), isNestedElement));
    }

    /// <summary>
    /// A null label writes nothing. In nested mode a hidden label is also skipped, because
    /// WriteChartDataLabelCollection writes it separately. In non-nested mode a hidden label is
    /// still written, and isHidden is passed down so its text and show flags are left out. The
    /// element name differs between modes.
    /// </summary>
    private static void WriteChartDataLabel(ChartDataLabel label, IDocumentContext2 context, bool isNestedElement)
    {
        if (label == null || isNestedElement && label.IsHidden)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(
            isNestedElement ? StringTable2.Lookup(-2076324395) : StringTable2.Lookup(-2076325521), isNestedElement));
        if (isNestedElement)
        {
            // The index, and the position when set, become attributes before
            // WriteDataLabelSettings writes any child.
            writer.WriteAttributeInt(StringTable2.Lookup(-2076325552), label.Index);
            object position = label.GetSettings().GetValue(DataLabelPart.Position);
            if (position != null)
            {
                writer.WriteAttributeString(StringTable2.Lookup(-2076769932),
                    EnumNameTables.FormatChartDataLabelPosition((ChartDataLabelPosition)position));
            }
        }

        WriteDataLabelSettings(GetBoolText(isNestedElement), label.GetSettings(), context, isNestedElement, label.IsHidden);
        writer.WriteEndElement(BuildElementName(
            isNestedElement ? StringTable2.Lookup(-2076324395) : StringTable2.Lookup(-2076325521), isNestedElement));
    }

    /// <summary>
    /// Fixes the child order. Non-nested mode writes index, delete and layout, then text unless
    /// hidden. Both modes write number format, shape properties and text properties. Nested mode
    /// then writes one visibility element, while non-nested visible labels write position and six
    /// show flags. Both modes write the separator. Non-nested mode adds the leader-line flag and
    /// leader lines. Extensions come last. WriteDataLabelPart skips any part that is unset.
    /// </summary>
    private static void WriteDataLabelSettings(string prefix, ChartDataLabelSettings settings,
        IDocumentContext2 context, bool isNestedElement, bool isHidden)
    {
        if (!isNestedElement)
        {
            WriteDataLabelPart(prefix, settings, DataLabelPart.Index, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.Delete, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.Layout, context, isNestedElement);
            if (!isHidden)
            {
                WriteDataLabelPart(prefix, settings, DataLabelPart.Text, context, isNestedElement);
            }
        }

        WriteDataLabelPart(prefix, settings, DataLabelPart.NumberFormat, context, isNestedElement);
        WriteDataLabelPart(prefix, settings, DataLabelPart.ShapeProperties, context, isNestedElement);
        WriteDataLabelPart(prefix, settings, DataLabelPart.TextProperties, context, isNestedElement);
        if (isNestedElement)
        {
            WriteDataLabelVisibility(prefix, settings, context);
        }
        else if (!isHidden)
        {
            WriteDataLabelPart(prefix, settings, DataLabelPart.Position, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.ShowLegendKey, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.ShowValue, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.ShowCategoryName, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.ShowSeriesName, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.ShowPercent, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.ShowBubbleSize, context, isNestedElement);
        }

        WriteDataLabelPart(prefix, settings, DataLabelPart.Separator, context, isNestedElement);
        if (!isNestedElement)
        {
            WriteDataLabelPart(prefix, settings, DataLabelPart.ShowLeaderLines, context, isNestedElement);
            WriteDataLabelPart(prefix, settings, DataLabelPart.LeaderLines, context, isNestedElement);
        }

        WriteDataLabelPart(prefix, settings, DataLabelPart.Extensions, context, isNestedElement);
    }

    /// <summary>
    /// Always uses non-nested mode. It writes eight parts in fixed order, and each unset part is
    /// skipped. Position and the show flags are not among them.
    /// </summary>
    internal static void WriteDataLabelsDefaults(string prefix, ChartDataLabelSettings settings, IDocumentContext2 context)
    {
        WriteDataLabelPart(prefix, settings, DataLabelPart.Layout, context, false);
        WriteDataLabelPart(prefix, settings, DataLabelPart.RichText, context, false);
        WriteDataLabelPart(prefix, settings, DataLabelPart.TextProperties, context, false);
        WriteDataLabelPart(prefix, settings, DataLabelPart.FieldTable, context, false);
        WriteDataLabelPart(prefix, settings, DataLabelPart.ShowDataLabelsRange, context, false);
        WriteDataLabelPart(prefix, settings, DataLabelPart.ShowLeaderLines, context, false);
        WriteDataLabelPart(prefix, settings, DataLabelPart.LeaderLines, context, false);
        WriteDataLabelPart(prefix, settings, DataLabelPart.AutoText, context, false);
    }

    /// <summary>
    /// One element carries all three flags as attributes. It is written when at least one is set,
    /// and unset flags are passed along as null values. The element name comes from the
    /// prefix-formatted pattern.
    /// </summary>
    private static void WriteDataLabelVisibility(string prefix, ChartDataLabelSettings settings, IDocumentContext2 context)
    {
        object showSeriesName = settings.GetValue(DataLabelPart.ShowSeriesName);
        object showCategoryName = settings.GetValue(DataLabelPart.ShowCategoryName);
        object showValue = settings.GetValue(DataLabelPart.ShowValue);
        if (showSeriesName != null || showCategoryName != null || showValue != null)
        {
            context.GetLoader().WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076318839), prefix),
                new object[]
                {
                    StringTable2.Lookup(-2076324655), showSeriesName,
                    StringTable2.Lookup(-2076324672), showCategoryName,
                    StringTable2.Lookup(-2076847359), showValue
                });
        }
    }

    /// <summary>
    /// A null value means the part is unset, and nothing is written. Otherwise the value is cast to
    /// the type its part expects, and a mismatch throws InvalidCastException. Most element names
    /// here come from a looked-up pattern formatted with the prefix, so the prefix controls them.
    /// Parts without a case fall to default and write nothing.
    /// </summary>
    private static void WriteDataLabelPart(string prefix, ChartDataLabelSettings settings, DataLabelPart part,
        IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        object value = settings.GetValue(part);
        if (value == null)
        {
            return;
        }

        switch (part)
        {
            case DataLabelPart.Delete:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076318788), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.Position:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076318813), prefix),
                    new object[] { StringTable2.Lookup(-2076800189),
                        EnumNameTables.FormatChartDataLabelPosition((ChartDataLabelPosition)value) });
                return;

            case DataLabelPart.Index:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076318767), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.Layout:
                // Layout shares WriteChartRichText with axes and legends, and that method writes
                // an empty layout element when the value is null.
                WriteChartRichText(prefix, (ChartRichText)value, context, isNestedElement);
                return;

            case DataLabelPart.NumberFormat:
                WriteChartFontSettings((ChartFontSettings)value, writer, isNestedElement);
                return;

            case DataLabelPart.Separator:
                writer.WriteElementString(string.Format(StringTable2.Lookup(-2076318781), prefix), (string)value);
                return;

            case DataLabelPart.ShowBubbleSize:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076318729), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShowCategoryName:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319202), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShowLegendKey:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319232), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShowPercent:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319192), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShowSeriesName:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319150), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShowValue:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319164), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShowLeaderLines:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319126), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShowDataLabelsRange:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319088), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.ShapeProperties:
                // The prefix is passed through, so the shape-properties element shares the label's
                // prefix rather than the isNestedElement default.
                WriteChartComponentNamed((AttributeValue)value, context, isNestedElement, prefix);
                return;

            case DataLabelPart.RichText:
                // Rich text is handed to OfficeMathWriter2 along with the prefix.
                OfficeMathWriter2.WriteElement(prefix, (IStyleSet)value, context);
                return;

            case DataLabelPart.Text:
                WriteChartDataSequence((FieldValue)value, context, isNestedElement);
                return;

            case DataLabelPart.TextProperties:
                WriteChartAxisTitle((ChartAxis3)value, context, isNestedElement);
                return;

            case DataLabelPart.LeaderLines:
                // writeIfEmpty is false, so leader-line formatting that reports IsEmpty is
                // dropped.
                WriteNamedChartComponent(string.Format(StringTable2.Lookup(-2076319054), prefix),
                    (AttributeValue)value, context, false, isNestedElement);
                return;

            case DataLabelPart.AutoText:
                writer.WriteElementWithAttributes(string.Format(StringTable2.Lookup(-2076319068), prefix),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case DataLabelPart.FieldTable:
                WriteStringList(prefix, (List<string>)value, context.GetLoader());
                return;

            case DataLabelPart.Extensions:
                // Extension entries use GetBoolText(isNestedElement), not the prefix parameter.
                ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), (LookupTable2<Extension>)value, context);
                return;

            default:
                return;
        }
    }

    /// <summary>
    /// A null or empty list writes nothing. Otherwise each string is written through WriteItem, in
    /// list order, inside one prefix-named element.
    /// </summary>
    private static void WriteStringList(string prefix, List<string> items, ElementWriter3 writer)
    {
        if (items == null || items.Count == 0)
        {
            return;
        }

        string elementName = string.Format(StringTable2.Lookup(-2076319031), prefix);
        writer.WriteStartElement(elementName);
        foreach (string item in items)
        {
            writer.WriteItem(item);
        }

        writer.WriteEndElement(elementName);
    }

    /// <summary>
    /// An unset part writes nothing. Otherwise the value is cast to the type its case expects.
    /// Index, explosion, invert-if-negative and bubble 3D are written raw as value attributes.
    /// Marker, shape properties, picture options and extensions are handed to their own writers.
    /// </summary>
    private static void WriteDataPointPart(ChartDataPointPart parts, Orientation2 part,
        IDocumentContext2 context, bool isNestedElement)
    {
        object value = parts.GetValue(part);
        if (value == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        switch (part)
        {
            case Orientation2.Index:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325552), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case Orientation2.Explosion:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324558), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case Orientation2.InvertIfNegative:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324574), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case Orientation2.Bubble3D:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324607), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case Orientation2.Marker:
                WriteChartMarker((ChartMarker)value, context, isNestedElement);
                return;

            case Orientation2.ShapeProperties:
                WriteChartComponent((AttributeValue)value, context, isNestedElement);
                return;

            case Orientation2.PictureOptions:
                // Picture options go to WriteChartLineFormat, which takes the writer directly
                // rather than the context.
                WriteChartLineFormat((RenderState4)value, writer, isNestedElement);
                return;

            case Orientation2.Extensions:
                ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), (LookupTable2<Extension>)value, context);
                return;

            default:
                return;
        }
    }

    /// <summary>
    /// An unset property writes nothing. The symbol is formatted through FormatMarkerSymbol after a
    /// cast to MarkerSymbol. The size is written raw. Shape properties and extensions go to their
    /// shared writers.
    /// </summary>
    private static void WriteMarkerPart(ChartMarkerPart parts, ChartMarkerProperty property,
        IDocumentContext2 context, bool isNestedElement)
    {
        object value = parts.GetValue(property);
        if (value == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        switch (property)
        {
            case ChartMarkerProperty.Symbol:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2077086873), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatMarkerSymbol((MarkerSymbol)value) });
                return;

            case ChartMarkerProperty.Size:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076726193), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case ChartMarkerProperty.ShapeProperties:
                WriteChartComponent((AttributeValue)value, context, isNestedElement);
                return;

            case ChartMarkerProperty.Extensions:
                ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), (LookupTable2<Extension>)value, context);
                return;

            default:
                return;
        }
    }

    /// <summary>
    /// An unset part writes nothing. Name is written as element text, cast to string. Label is
    /// written through WriteTrendlineSet, and TrendlineType through FormatRbk after a cast to
    /// ChoiceSetOne. The numeric and flag parts are written raw as value attributes.
    /// </summary>
    private static void WriteSeriesPart(ChartSeriesPart part, SeriesPartKind kind,
        IDocumentContext2 context, bool isNestedElement)
    {
        object value = part.GetValue(kind);
        if (value == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        switch (kind)
        {
            case SeriesPartKind.Backward:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076323961), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case SeriesPartKind.DisplayEquation:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076323935), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case SeriesPartKind.DisplayRSquared:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076323920), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case SeriesPartKind.Forward:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076323876), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case SeriesPartKind.Intercept:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076323890), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case SeriesPartKind.Name:
                writer.WriteElementString(BuildElementName(StringTable2.Lookup(-2076914704), isNestedElement), (string)value);
                return;

            case SeriesPartKind.Order:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076323842), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case SeriesPartKind.Period:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076887594), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), value });
                return;

            case SeriesPartKind.ShapeProperties:
                WriteChartComponent((AttributeValue)value, context, isNestedElement);
                return;

            case SeriesPartKind.Label:
                WriteTrendlineSet((ChartTrendlineSet)value, context, isNestedElement);
                return;

            case SeriesPartKind.TrendlineType:
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324321), isNestedElement),
                    new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatRbk((ChoiceSetOne)value) });
                return;

            case SeriesPartKind.Extensions:
                ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), (LookupTable2<Extension>)value, context);
                return;

            default:
                return;
        }
    }

    /// <summary>
    /// A null set writes nothing. Otherwise the output is the layout (an empty element when null),
    /// number format, text, shape properties, text properties and extensions, in that order.
    /// </summary>
    private static void WriteTrendlineSet(ChartTrendlineSet instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076323862), isNestedElement));
        WriteChartRichText(GetBoolText(isNestedElement), instance.GetLayout(), context, isNestedElement);
        WriteChartFontSettings(instance.GetNumberFormat(), writer, isNestedElement);
        WriteChartDataSequence(instance.GetText(), context, isNestedElement);
        WriteChartComponent(instance.GetShapeProperties(), context, isNestedElement);
        WriteChartAxisTitle(instance.GetTextProperties(), context, isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076323862), isNestedElement));
    }

    /// <summary>
    /// The value is written only when MathUtil.AreEqual says it differs from the default, and it is
    /// passed raw. For example, with a default of 100, a value of 100 writes nothing and a value of
    /// 150 writes the element.
    /// </summary>
    private static void WriteDoubleAttributeIfNotDefault(string elementName, double value, double defaultValue,
        ElementWriter3 writer)
    {
        if (!MathUtil.AreEqual(value, defaultValue))
        {
            writer.WriteElementWithAttributes(elementName, new object[] { StringTable2.Lookup(-2076800189), value });
        }
    }

    /// <summary>
    /// A null instance writes nothing. The element name differs between modes, and the layout
    /// appears only in non-nested mode. Here the text sequence comes after shape and text
    /// properties, whereas WriteChartAxisFormat writes the text first.
    /// </summary>
    private static void WriteChartAxisBase(ChartAxisBase instance, IDocumentContext2 context, bool isNestedElement)
    {
        if (instance == null)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        string elementName = isNestedElement ? StringTable2.Lookup(-2076324903) : StringTable2.Lookup(-2076324940);
        writer.WriteStartElement(BuildElementName(elementName, isNestedElement));
        if (!isNestedElement)
        {
            WriteChartRichText(GetBoolText(isNestedElement), instance.GetLayout(), context, isNestedElement);
        }

        WriteChartComponent(instance.GetShapeProperties(), context, isNestedElement);
        WriteChartAxisTitle(instance.GetTextProperties(), context, isNestedElement);
        WriteChartDataSequence(instance.GetText(), context, isNestedElement);
        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), ((IListHolder)instance).TabStops(), context);
        writer.WriteEndElement(BuildElementName(elementName, isNestedElement));
    }

    /// <summary>
    /// Expects a non-null instance. The id becomes an attribute, then each dimension's raw table is
    /// written as a nested formula block (true), whatever isNestedElement is. Each raw table must
    /// be non-null, and its cache kind must be one that GetEntryKindElementName accepts in nested
    /// mode.
    /// </summary>
    internal static void WriteChartAxisCrossings(ChartAxisCrossing instance, IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076845571), isNestedElement));
        writer.WriteAttributeInt(StringTable2.Lookup(-2076903949), instance.GetId());
        foreach (TableCache dimension in instance.GetDimensions())
        {
            WriteChartFormulaBlock(dimension.GetRawTable(), context, true);
        }

        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076845571), isNestedElement));
    }

    /// <summary>
    /// Expects a non-null instance. The index becomes an attribute before any child, then shape
    /// properties, only when non-null, then extension entries.
    /// </summary>
    internal static void WriteChartTextProperties(ChartTextProperties instance, IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076324301), isNestedElement));
        writer.WriteAttributeInt(StringTable2.Lookup(-2076325552), instance.GetIndex());
        if (instance.GetShapeProperties() != null)
        {
            WriteChartComponent(instance.GetShapeProperties(), context, isNestedElement);
        }

        ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), instance.TabStops(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076324301), isNestedElement));
    }

    /// <summary>
    /// The attribute name differs between modes, and the value always comes from
    /// FormatAxisTickMark. Extension entries are written only in nested mode, so the extensions
    /// argument has no effect in non-nested mode.
    /// </summary>
    internal static void WriteTickMarkAttribute(string elementName, AxisTickMark value,
        LookupTable2<Extension> extensions, IDocumentContext2 context, bool isNestedElement)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(elementName, isNestedElement));
        writer.WriteAttributeString(isNestedElement ? StringTable2.Lookup(-2076907344) : StringTable2.Lookup(-2076800189),
            EnumNameTables.FormatAxisTickMark(value));
        if (isNestedElement)
        {
            ChartPartWriter.WriteNamedEntries(GetBoolText(isNestedElement), extensions, context);
        }

        writer.WriteEndElement(BuildElementName(elementName, isNestedElement));
    }

    /// <summary>
    /// Always uses nested-mode names. A null or IsEmpty instance writes nothing. Otherwise three
    /// shape slots are written in fixed order, and WriteShapeProperties skips any that are null.
    /// </summary>
    internal static void WriteChartAreaOptions(ChartAreaOptions instance, IDocumentContext2 context)
    {
        if (instance == null || instance.IsEmpty())
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076324231), true));
        WriteShapeProperties(StringTable2.Lookup(-2076324306), instance.GetFirstShape(), context);
        WriteShapeProperties(StringTable2.Lookup(-2076324257), instance.GetSecondShape(), context);
        WriteShapeProperties(StringTable2.Lookup(-2076324280), instance.GetThirdShape(), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076324231), true));
    }

    /// <summary>
    /// A null instance writes nothing. Otherwise ChartXmlWriter.WriteChart's output is wrapped in
    /// an element with the nested prefix.
    /// </summary>
    internal static void WriteShapeProperties(string elementName, ColorConverter4 instance, IDocumentContext2 context)
    {
        if (instance == null)
        {
            return;
        }

        context.GetLoader().WriteStartElement(BuildElementName(elementName, true));
        ChartXmlWriter.WriteChart(instance, context);
        context.GetLoader().WriteEndElement(BuildElementName(elementName, true));
    }

    /// <summary>
    /// Expects a non-null set, and a count of 0 writes nothing. The output order is: parent label
    /// layout, region label layout, one element carrying five option attributes, an aggregation
    /// marker, binning, statistics, subtotals, extensions. Each optional value is read as a boxed
    /// object and cast to its expected type when used.
    /// </summary>
    internal static void WriteChartSpaceOptions(ChartOptionSet instance, IDocumentContext2 context)
    {
        if (instance.GetCount() == 0)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076327663), true));
        object value = instance.GetValue(ChartOptionKind.ParentLabelLayout);
        if (value != null)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324241), true),
                new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatRu((RuKind)value) });
        }

        value = instance.GetValue(ChartOptionKind.RegionLabelLayout);
        if (value != null)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324201), true),
                new object[] { StringTable2.Lookup(-2076800189), EnumNameTables.FormatRiv((ChoiceSetSix)value) });
        }

        // This element is always written once the count check passes, even when all five values
        // are null, which are passed along as they are.
        writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324768), true),
            new object[]
            {
                StringTable2.Lookup(-2076327678), instance.GetValue(ChartOptionKind.ConnectorLines),
                StringTable2.Lookup(-2076327627), instance.GetValue(ChartOptionKind.MeanLine),
                StringTable2.Lookup(-2076327642), instance.GetValue(ChartOptionKind.MeanMarker),
                StringTable2.Lookup(-2076327595), instance.GetValue(ChartOptionKind.Nonoutliers),
                StringTable2.Lookup(-2076327557), instance.GetValue(ChartOptionKind.Outliers)
            });
        value = instance.GetValue(ChartOptionKind.Aggregation);
        if (value != null)
        {
            // Only the presence of aggregation is recorded: its value is not written.
            writer.WriteEmptyElement(BuildElementName(StringTable2.Lookup(-2076324178), true));
        }

        // The binning value is cast to AxisOptionSet. A null value is allowed, because
        // WriteAxisOptionSet checks for it.
        WriteAxisOptionSet((AxisOptionSet)instance.GetValue(ChartOptionKind.Binning), context);
        value = instance.GetValue(ChartOptionKind.Statistics);
        if (value != null)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076324161), true),
                new object[] { StringTable2.Lookup(-2076324114), EnumNameTables.FormatKff((KffKind)value) });
        }

        // Subtotals are cast to List<int>, and WriteIndexList skips a null or empty list.
        WriteIndexList((List<int>)instance.GetValue(ChartOptionKind.Subtotals), writer);
        ChartPartWriter.WriteNamedEntries(GetBoolText(true),
            (LookupTable2<Extension>)instance.GetValue(ChartOptionKind.Extensions), context);
        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076327663), true));
    }

    /// <summary>
    /// A null set, or one with a count of 0, writes nothing. The interval, underflow and overflow
    /// attributes are written before any child element, as they must be. Bin size takes precedence:
    /// when both bin size and bin count are set, only bin size is written.
    /// </summary>
    private static void WriteAxisOptionSet(AxisOptionSet instance, IDocumentContext2 context)
    {
        if (instance == null || instance.GetCount() == 0)
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076324132), true));
        object value = instance.GetValue(AxisOptionProperty.IntervalClosed);
        if (value != null)
        {
            writer.WriteAttributeString(StringTable2.Lookup(-2076327564), EnumNameTables.FormatNhd((NhdKind)value));
        }

        WriteOptionalNumber(StringTable2.Lookup(-2076327521), (BoolOrDoubleValue)instance.GetValue(AxisOptionProperty.Underflow), writer);
        WriteOptionalNumber(StringTable2.Lookup(-2076936613), (BoolOrDoubleValue)instance.GetValue(AxisOptionProperty.Overflow), writer);
        value = instance.GetValue(AxisOptionProperty.BinSize);
        if (value != null)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076327537), true),
                new object[] { StringTable2.Lookup(-2076800189), value });
        }
        else
        {
            value = instance.GetValue(AxisOptionProperty.BinCount);
            if (value != null)
            {
                writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076327495), true),
                    new object[] { StringTable2.Lookup(-2076800189), value });
            }
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076324132), true));
    }

    /// <summary>
    /// A null or IsEmpty value writes no attribute. An auto value writes a fixed looked-up string.
    /// Any other value writes its number through WriteNumberAttribute.
    /// </summary>
    internal static void WriteOptionalNumber(string attributeName, BoolOrDoubleValue value, ElementWriter3 writer)
    {
        if (value != null && !value.IsEmpty())
        {
            if (value.IsAuto())
            {
                writer.WriteAttributeString(attributeName, StringTable2.Lookup(-2076768867));
                return;
            }

            writer.WriteNumberAttribute(attributeName, value.GetValue());
        }
    }

    /// <summary>
    /// Unlike WriteOptionalNumber, a bound always produces an attribute: either the fixed auto
    /// string or the numeric value.
    /// </summary>
    internal static void WriteAxisBoundAttribute(string attributeName, AxisBound bound, ElementWriter3 writer)
    {
        if (bound.IsAuto)
        {
            writer.WriteAttributeString(attributeName, StringTable2.Lookup(-2076768867));
            return;
        }

        writer.WriteNumberAttribute(attributeName, bound.Value);
    }

    /// <summary>
    /// A null or empty list writes nothing. Otherwise each index, duplicates included, becomes one
    /// child with a value attribute, in list order.
    /// </summary>
    private static void WriteIndexList(List<int> indexes, ElementWriter3 writer)
    {
        if (indexes == null || indexes.Count == 0)
        {
            return;
        }

        writer.WriteStartElement(BuildElementName(StringTable2.Lookup(-2076324146), true));
        foreach (int index in indexes)
        {
            writer.WriteElementWithAttributes(BuildElementName(StringTable2.Lookup(-2076325552), true),
                new object[] { StringTable2.Lookup(-2076800189), index });
        }

        writer.WriteEndElement(BuildElementName(StringTable2.Lookup(-2076324146), true));
    }

    /// <summary>
    /// Joins the mode prefix to the name. The same inputs always give the same string, which is
    /// what keeps start and end element names matched throughout the class.
    /// </summary>
    internal static string BuildElementName(string name, bool isNestedElement)
    {
        return FormatQualifiedName(GetBoolText(isNestedElement), name);
    }

    /// <summary>
    /// A single looked-up format pattern combines the two parts, with the prefix as argument 0 and
    /// the name as argument 1.
    /// </summary>
    internal static string FormatQualifiedName(string prefix, string name)
    {
        return string.Format(StringTable2.Lookup(-2076723146), prefix, name);
    }

    /// <summary>
    /// Returns one of two looked-up prefixes: the first for false and the second for true. Every
    /// mode-dependent prefix in this class comes from here.
    /// </summary>
    internal static string GetBoolText(bool isNestedElement)
    {
        if (!isNestedElement)
        {
            return StringTable2.Lookup(-2076896413);
        }

        return StringTable2.Lookup(-2076717929);
    }
}
