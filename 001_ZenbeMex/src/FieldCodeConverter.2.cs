/*
 * Converts a table-of-contents or index field element read from a PathDataStream into a document
 * field. InsertFieldCode creates a FieldCodeSpec on the context, derives a prefix and an
 * entry-element name from the element's local name, and resolves the field type. It then reads the
 * element's attributes as switches and its children as entries or field-code content. Unsupported
 * or dropped switches and children become warnings on the context rather than errors. All helpers
 * share state through context.CurrentFieldSpec() and the reader's position, so they rely on the
 * order InsertFieldCode calls them in.
 */
using ZenbeMex;

internal static partial class FieldCodeConverter
{
    internal static bool InsertFieldCode(DocumentContext9 context, ZenbeMex.CompositeNode container, SectionInfo section, string warningText)
    {
        // The new spec must be installed on the context first, because every helper below reads it
        // back through CurrentFieldSpec().
        context.SetFieldSpec(new FieldCodeSpec());
        FieldCodeSpec spec = context.CurrentFieldSpec();
        // Start records the reader's current element name; that name, returned by spec.GetName(),
        // feeds the prefix, the entry-element name and the type lookup.
        spec.Start(context.Reader().LocalName());
        spec.SetPrefix(string.Format(StringTable2.Lookup(-2076575487), spec.GetName()));
        spec.SetEntryName(string.Format(StringTable2.Lookup(-2076575440), spec.GetName()));
        // An unrecognized name returns false with nothing read. For the five ignored names,
        // ResolveFieldType has already added a DataLoss warning and run ProcessContent before it
        // returns false.
        if (!ResolveFieldType(context, container, warningText))
        {
            return false;
        }

        ApplySectionInfo(context, section);
        ProcessSwitches(context);
        ProcessContent(context, container);
        // The context is marked handled and the field stack popped only when StringHelper.IsValid
        // accepts the code set by ResolveFieldType or ProcessEntrySwitches.
        if (StringHelper.IsValid(spec.GetCode()))
        {
            context.SetHandled(true);
            context.FieldStack().Pop();
        }

        // A spec that is still started gets a FieldEnd appended to the container's last paragraph.
        // The body of the document's last section is used when no container was given, and a
        // paragraph is created when there is none; a spec that is not started is cancelled
        // instead.
        if (spec.IsStarted())
        {
            if (container == null)
            {
                container = context.GetDocument().LastSection.Body;
            }

            ZenbeMex.NodeCollection paragraphs = container.GetChildNodes(ZenbeMex.NodeType.Paragraph, false);
            (paragraphs.Count == 0 ? (ZenbeMex.Paragraph)container.AppendChild(new ZenbeMex.Paragraph(context.GetDocument())) : (ZenbeMex.Paragraph)paragraphs[paragraphs.Count - 1]).AppendChild(new ZenbeMex.Fields.FieldEnd(context.GetDocument(), new FontProperties(), spec.GetFieldType(), true));
        }
        else
        {
            spec.Cancel();
        }

        // Returns true once the type has resolved, whatever the later steps did.
        return true;
    }

    private static bool ResolveFieldType(DocumentContext9 context, ZenbeMex.CompositeNode container, string warningText)
    {
        string name = context.CurrentFieldSpec().GetName();
        // The TOC and Index names set both the field type and a fixed code from the string table;
        // the five names in the third branch are recognized but dropped.
        if (name == StringTable2.Lookup(-2076282497))
        {
            context.CurrentFieldSpec().SetFieldType(ZenbeMex.Fields.FieldType.FieldTOC);
            context.CurrentFieldSpec().SetCode(StringTable2.Lookup(-2076829673));
            return true;
        }

        if (name == StringTable2.Lookup(-2076282528))
        {
            context.CurrentFieldSpec().SetFieldType(ZenbeMex.Fields.FieldType.FieldIndex);
            context.CurrentFieldSpec().SetCode(StringTable2.Lookup(-2076809256));
            return true;
        }

        if (name == StringTable2.Lookup(-2076282481) || name == StringTable2.Lookup(-2076282460) || name == StringTable2.Lookup(-2076406256) || name == StringTable2.Lookup(-2076282442) || name == StringTable2.Lookup(-2076282423))
        {
            context.CurrentFieldSpec().SetIgnored(true);
            context.AddWarning(ZenbeMex.WarningType.DataLoss, true, warningText);
            // The dropped field's children are still read through ProcessContent before false is
            // returned.
            ProcessContent(context, container);
            return false;
        }

        // Any other name returns false with no warning and nothing read.
        return false;
    }

    private static void ProcessSwitches(DocumentContext9 context)
    {
        PathDataStream reader = context.Reader();
        // Reads the element's attributes one at a time. One attribute renames the spec, seven
        // known ones add a MajorFormattingLoss warning with the flag false, and any other is
        // reported through WarnUnsupportedSwitch.
        while (reader.ReadAttribute())
        {
            string attribute = reader.LocalName();
            if (attribute == StringTable2.Lookup(-2076304612))
            {
                context.CurrentFieldSpec().SetName(reader.Value());
            }
            else if (attribute == StringTable2.Lookup(-2076914704) || attribute == StringTable2.Lookup(-2076586695) || attribute == StringTable2.Lookup(-2076440638) || attribute == StringTable2.Lookup(-2076586708) || attribute == StringTable2.Lookup(-2076903949) || attribute == StringTable2.Lookup(-2076586743) || attribute == StringTable2.Lookup(-2076309955))
            {
                context.AddWarning(ZenbeMex.WarningType.MajorFormattingLoss, false, context.CurrentFieldSpec().GetName());
            }
            else
            {
                context.WarnUnsupportedSwitch(context.CurrentFieldSpec().GetName(), reader.LocalName());
            }
        }
    }

    private static void ProcessContent(DocumentContext9 context, ZenbeMex.CompositeNode container)
    {
        PathDataStream reader = context.Reader();
        string name = context.CurrentFieldSpec().GetName();
        // Loops over the children of the element named by the spec. Entry elements go to
        // ProcessEntry, with an extra warning when the field has the Index name. One known child
        // is handed to FieldResultUpdater.ProcessFieldCodes, and anything else is skipped.
        while (reader.ReadChild(name))
        {
            if (reader.LocalName() == context.CurrentFieldSpec().GetEntryName())
            {
                if (name == StringTable2.Lookup(-2076282528))
                {
                    context.AddWarning(ZenbeMex.WarningType.MajorFormattingLoss, true, name);
                }

                ProcessEntry(context);
            }
            else if (reader.LocalName() == StringTable2.Lookup(-2076575393))
            {
                FieldResultUpdater.ProcessFieldCodes(context, StringTable2.Lookup(-2076575393), container);
            }
            else
            {
                reader.Skip();
            }
        }

        // After the children are read, the default text comes from the reader's GetAttribute,
        // given the attribute name and a second string-table value, and is then passed through
        // UnescapeXmlName.
        context.SetDefaultText(FormatHelper3.UnescapeXmlName(context.Reader().GetAttribute(StringTable2.Lookup(-2076304612), StringTable2.Lookup(-2077113310))));
        // When the spec is still started, the FieldEnd goes to a container resolved through
        // FieldResultUpdater. It is appended to the container's last child if that child is a
        // paragraph, otherwise to a newly appended paragraph.
        if (context.CurrentFieldSpec() != null && context.CurrentFieldSpec().IsStarted())
        {
            SectionInfo section = FieldResultUpdater.ResolveField(context);
            container = FieldResultUpdater.EnsureTargetSection(context, section, container);
            ZenbeMex.Fields.FieldEnd fieldEnd = new ZenbeMex.Fields.FieldEnd(context.GetDocument(), new FontProperties(), context.CurrentFieldSpec().GetFieldType(), true);
            ((ZenbeMex.Paragraph)(container.GetLastChild() is ZenbeMex.Paragraph ? container.GetLastChild() : container.AppendChild<ZenbeMex.Paragraph>(new ZenbeMex.Paragraph(context.GetDocument())))).AppendChild(fieldEnd);
        }
    }

    private static void ProcessEntry(DocumentContext9 context)
    {
        // Reads the entry's attributes first, then its children.
        ProcessEntrySwitches(context);
        SkipEntryContent(context);
    }

    private static void ProcessEntrySwitches(DocumentContext9 context)
    {
        PathDataStream reader = context.Reader();
        while (reader.ReadAttribute())
        {
            string attribute = reader.LocalName();
            // This attribute sets the field code by formatting the spec's prefix with the
            // attribute's value. It overwrites any earlier code, including the one
            // ResolveFieldType set.
            if (attribute == StringTable2.Lookup(-2076584378))
            {
                context.CurrentFieldSpec().SetCode(string.Format(StringTable2.Lookup(-2076575281), context.CurrentFieldSpec().GetPrefix(), reader.Value()));
            }
            else if (attribute == StringTable2.Lookup(-2076575410) || attribute == StringTable2.Lookup(-2076575370) || attribute == StringTable2.Lookup(-2076575336) || attribute == StringTable2.Lookup(-2076575302) || attribute == StringTable2.Lookup(-2076575320))
            {
                context.AddWarning(ZenbeMex.WarningType.MajorFormattingLoss, false, context.CurrentFieldSpec().GetEntryName());
            }
            else
            {
                context.WarnUnsupportedSwitch(context.CurrentFieldSpec().GetEntryName(), reader.LocalName());
            }
        }
    }

    private static void SkipEntryContent(DocumentContext9 context)
    {
        PathDataStream reader = context.Reader();
        // Walks the entry's children. Two fixed names and the spec's text-element name add a
        // MajorFormattingLoss warning with the flag true and continue the loop without calling
        // Skip; all other children are skipped.
        while (reader.ReadChild(context.CurrentFieldSpec().GetEntryName()))
        {
            string child = reader.LocalName();
            if (child == StringTable2.Lookup(-2076575246) || child == context.CurrentFieldSpec().GetTextName() || child == StringTable2.Lookup(-2076575713))
            {
                context.AddWarning(ZenbeMex.WarningType.MajorFormattingLoss, true, context.CurrentFieldSpec().GetEntryName());
                continue;
            }

            reader.Skip();
        }
    }
}
