/// <summary>
/// Serializes a diagram binding into one XML drawing part through the context's DocumentWriter.
/// WriteDrawing writes the root element with its namespace and text attributes, then the item
/// lists, three references, the owner tree and the extensions. The owner tree is walked
/// recursively: each container-like overload passes its children to the dispatcher
/// Write(ShallowCloneable), which picks an overload by node kind, so nesting in the output follows
/// the node tree. On each element, attributes are written before any child element, and many
/// attributes are left out when they hold their default value.
/// </summary>
internal static class DrawingPartWriter
{
    /// <summary>
    /// The order of the calls sets the order of child elements in the part. The root is opened
    /// first and closed last, so every nested write lands inside it.
    /// </summary>
    internal static void WriteDrawing(ReportBinding binding, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        // Strict mode is read once, so every namespace name on the root comes from the same set,
        // strict or not.
        bool isStrict = context.GetWarningInfo() == ExportMode3.Strict;
        writer.StartDocument(StringTable.GetString(1247589223));
        writer.WriteAttribute(StringTable.GetString(1247591959), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLDiagram, isStrict));
        writer.WriteAttribute(StringTable.GetString(1247594072), NamespaceRegistry.GetPartName(OpenXmlNamespace.DrawingMLMain, isStrict));
        writer.WriteAttribute(StringTable.GetString(1247603777), binding.GetTitle());
        writer.WriteAttribute(StringTable.GetString(1247600230), binding.GetSubtitle());
        writer.WriteAttribute(StringTable.GetString(1247597278), binding.GetNote());
        ElementWriter3.Write(StringTable.GetString(1247591943), binding.GetRowItems(), context);
        ElementWriter3.Write(StringTable.GetString(1247591927), binding.GetColumnItems(), context);
        ElementWriter3.Write(binding.GetItems(), context);
        // The three references are written in primary, tertiary, secondary order, and that is
        // their element order in the output.
        DataWriter.WriteReference(StringTable.GetString(1247589195), binding.GetPrimaryRef(), context);
        DataWriter.WriteReference(StringTable.GetString(1247589176), binding.GetTertiaryRef(), context);
        DataWriter.WriteReference(StringTable.GetString(1247589164), binding.GetSecondaryRef(), context);
        Write(binding.GetOwner(), context);
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247592513), binding.GetExtensions(), context);
        writer.EndDocument();
    }

    /// <summary>
    /// Writes one owner element with its name and label, its kind when nonzero, and its value, then
    /// every child through the dispatcher, then the extensions. Owners can nest, because the
    /// dispatcher routes Owner nodes back here.
    /// </summary>
    private static void Write(OwnerRef2 owner, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247589138));
        writer.WriteAttribute(StringTable.GetString(1247144043), owner.GetName());
        writer.WriteAttribute(StringTable.GetString(1247600185), owner.GetLabel());
        // Kind zero is left out. Any other kind is formatted to text by EnumTables.
        if (owner.GetKind() != 0)
        {
            writer.WriteAttribute(StringTable.GetString(1247597188), EnumTables.FormatTypeKind(owner.GetKind()));
        }
        writer.WriteAttribute(StringTable.GetString(1247597174), owner.GetValue());
        foreach (ShallowCloneable item in owner.GetChildren())
        {
            Write(item, context);
        }
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247592513), owner.GetExtensions(), context);
        writer.EndElement(StringTable.GetString(1247589138));
    }

    /// <summary>
    /// Picks the overload from the node's own kind value and casts the node to the matching type. A
    /// node whose runtime type does not match its kind fails the cast with InvalidCastException,
    /// and any kind not listed throws ArgumentException.
    /// </summary>
    private static void Write(ShallowCloneable node, WriteContext context)
    {
        switch (node.GetValue())
        {
            case DiagramNodeKind.Table:
                Write((TableNode)node, context);
                break;
            case DiagramNodeKind.Paragraph:
                Write((ParagraphNode2)node, context);
                break;
            case DiagramNodeKind.Run:
                Write((RunNode)node, context);
                break;
            case DiagramNodeKind.Owner:
                Write((OwnerRef2)node, context);
                break;
            case DiagramNodeKind.Port:
                Write((PortSide)node, context);
                break;
            case DiagramNodeKind.Container:
                Write((ContainerNode5)node, context);
                break;
            case DiagramNodeKind.PropertyBag:
                // Property bags have no overload of their own here and go to ElementWriter3 under
                // a fixed element name.
                ElementWriter3.Write(StringTable.GetString(1247589125), (PropertyBag)node, context);
                break;
            case DiagramNodeKind.Field:
                Write((FieldNode)node, context);
                break;
            case DiagramNodeKind.Comment:
                Write((CommentNode)node, context);
                break;
            default:
                throw new System.ArgumentException(StringTable.GetString(1247589108));
        }
    }

    /// <summary>
    /// Writes a table element with its kind and label, then one empty child element per attribute
    /// pair carrying key and value, then the extensions. An empty attribute collection gives a
    /// table with no pair children.
    /// </summary>
    private static void Write(TableNode table, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247589053));
        writer.WriteAttribute(StringTable.GetString(1247136171), EnumTables.FormatCodeKind(table.GetTableKind()));
        writer.WriteAttribute(StringTable.GetString(1247158431), table.GetLabel());
        foreach (System.Collections.Generic.KeyValuePair<string, string> item in table.GetAttributes())
        {
            writer.WriteEmptyElement(StringTable.GetString(1247589039), new object[] { StringTable.GetString(1247136171), item.Key, StringTable.GetString(1247260259), item.Value });
        }
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247592513), table.GetExtensions(), context);
        writer.EndElement(StringTable.GetString(1247589053));
    }

    /// <summary>
    /// A paragraph holds its states followed by its single entry list, and both are written inside
    /// the paragraph element.
    /// </summary>
    private static void Write(ParagraphNode2 paragraph, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247589023));
        writer.WriteAttribute(StringTable.GetString(1247144043), paragraph.GetName());
        Write(paragraph.GetStates(), context);
        Write(paragraph.GetEntryList(), context);
        writer.EndElement(StringTable.GetString(1247589023));
    }

    /// <summary>
    /// Writes one element per state with no wrapper around them, unlike the other overloads, so an
    /// empty sequence writes nothing.
    /// </summary>
    private static void Write(System.Collections.Generic.IEnumerable<DocumentNodeState> states, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        foreach (DocumentNodeState item in states)
        {
            writer.StartElement(StringTable.GetString(1247589006));
            writer.WriteAttribute(StringTable.GetString(1247144043), item.GetLabel());
            // The cache's attributes go on the same state element, after the label and before the
            // phase, source and slot attributes. Each of them is left out when its text equals the
            // default.
            Write(item.GetCache(), writer);
            writer.WriteAttribute(StringTable.GetString(1247596780), EnumTables.FormatPhaseKind(item.GetSettings()));
            writer.WriteAttribute(StringTable.GetString(1247596761), EnumTables.FormatSourceKind(item.GetStyle()));
            writer.WriteAttribute(StringTable.GetString(1247596926), EnumTables.FormatSlotKind(item.GetLayout()));
            writer.WriteAttribute(StringTable.GetString(1247260259), item.GetPrefix());
            // State children recurse through the dispatcher, so a state can hold any node kind
            // that the dispatcher supports.
            foreach (ShallowCloneable child in item.GetChildren())
            {
                Write(child, context);
            }
            DrawingWriter.WriteItemsNamed(StringTable.GetString(1247592513), item.GetExtensions(), context);
            writer.EndElement(StringTable.GetString(1247589006));
        }
    }

    private static void Write(NamedEntryList list, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247588985));
        writer.WriteAttribute(StringTable.GetString(1247144043), list.GetLabel());
        foreach (ShallowCloneable item in list.GetEntries())
        {
            Write(item, context);
        }
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247592513), list.GetExtensions(), context);
        writer.EndElement(StringTable.GetString(1247588985));
    }

    /// <summary>
    /// Writes a run element with one child per keyframe. Each keyframe carries start-key
    /// attributes, end-key attributes under other names, then kind, offset and scale.
    /// </summary>
    private static void Write(RunNode run, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247588970));
        foreach (Keyframe item in run.GetKeyframes())
        {
            writer.StartElement(StringTable.GetString(1247588958));
            // The start and end keys share the FormatKey type but go through different writers, so
            // their attributes get distinct names. The start key's code is always written, while
            // the end key's code is skipped when it is the default.
            Write(item.GetStartKey(), writer);
            WriteSecondary(item.GetEndKey(), writer);
            writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596926), EnumTables.FormatCodeKind(item.GetKind()), StringTable.GetString(1247103498));
            // Offset is left out when MathUtil.AreEqual finds it equal to 0, and scale when it
            // equals 1. A keyframe with offset 0 and scale 1 carries neither attribute.
            if (!MathUtil.AreEqual(item.GetOffset(), 0.0))
            {
                writer.WriteAttribute(StringTable.GetString(1247260259), FormatNumber(item.GetOffset()));
            }
            if (!MathUtil.AreEqual(item.GetScale(), 1.0))
            {
                writer.WriteAttribute(StringTable.GetString(1247596917), FormatNumber(item.GetScale()));
            }
            writer.EndElement(StringTable.GetString(1247588958));
        }
        writer.EndElement(StringTable.GetString(1247588970));
    }

    /// <summary>
    /// Writes a port element with raw source text, kind, relationship data, mode and flags as
    /// attributes, then an optional entry wrapper, then the extensions.
    /// </summary>
    private static void Write(PortSide port, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247588941));
        bool isStrict = context.GetWarningInfo() == ExportMode3.Strict;
        writer.WriteRawAttribute(StringTable.GetString(1247597079), port.GetSource().ToText());
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247136171), port.GetKindName(), StringTable.GetString(1247103498));
        // The relationships namespace name, chosen by strict mode, is written ahead of the
        // relationship attribute that follows it.
        writer.WriteAttribute(StringTable.GetString(1247591340), NamespaceRegistry.GetPartName(OpenXmlNamespace.Relationships, isStrict));
        writer.WriteRelationshipAttribute(StringTable.GetString(1247588925), port.GetRelationship());
        writer.WriteAttribute(StringTable.GetString(1247597069), port.GetMode());
        // Each option becomes an attribute only when it is set, so false options leave nothing in
        // the output.
        writer.WriteFlagIfSet(StringTable.GetString(1247597053), port.HasFirstOption());
        writer.WriteFlagIfSet(StringTable.GetString(1247597038), port.HasSecondOption());
        writer.WriteFlagIfSet(StringTable.GetString(1247597022), port.HasThirdOption());
        // A null entry list writes no wrapper at all, while an empty list still writes an empty
        // wrapper element.
        if (port.GetEntries() != null)
        {
            writer.StartElement(StringTable.GetString(1247588904));
            foreach (PortEntry item in port.GetEntries())
            {
                writer.WriteEmptyElement(StringTable.GetString(1247588895), new object[] { StringTable.GetString(1247604588), item.GetKey(), StringTable.GetString(1247260259), item.GetValue() });
            }
            writer.EndElement(StringTable.GetString(1247588904));
        }
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247592513), port.GetExtensions(), context);
        writer.EndElement(StringTable.GetString(1247588941));
    }

    private static void Write(ContainerNode5 container, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247588873));
        writer.WriteAttribute(StringTable.GetString(1247144043), container.GetName());
        writer.WriteAttribute(StringTable.GetString(1246900671), container.GetTitle());
        // The property attributes are written before any child element, so they land on the
        // container element itself.
        Write(container.GetProperties(), writer);
        foreach (ShallowCloneable item in container.GetChildren())
        {
            Write(item, context);
        }
        DrawingWriter.WriteItemsNamed(StringTable.GetString(1247592513), container.GetExtensions(), context);
        writer.EndElement(StringTable.GetString(1247588873));
    }

    /// <summary>
    /// Writes one range element per numeric range, each with its state attributes and its lower,
    /// upper and limit values passed through FormatNumber.
    /// </summary>
    private static void Write(FieldNode field, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247588863));
        foreach (NumericRange item in field.GetRanges())
        {
            writer.StartElement(StringTable.GetString(1247588845));
            Write(item.GetState(), writer);
            writer.WriteAttribute(StringTable.GetString(1247260259), FormatNumber(item.GetLower()));
            writer.WriteAttribute(StringTable.GetString(1247596917), FormatNumber(item.GetUpper()));
            writer.WriteAttribute(StringTable.GetString(1247136072), FormatNumber(item.GetLimit()));
            writer.EndElement(StringTable.GetString(1247588845));
        }
        writer.EndElement(StringTable.GetString(1247588863));
    }

    /// <summary>
    /// Positive infinity, negative infinity and NaN each map to a fixed table string. These are
    /// checked before general formatting, and every other value, such as 2.5, goes to
    /// FormatHelper.FormatDoubleNinePlaces.
    /// </summary>
    private static string FormatNumber(double value)
    {
        if (double.IsPositiveInfinity(value))
        {
            return StringTable.GetString(1247588830);
        }
        if (double.IsNegativeInfinity(value))
        {
            return StringTable.GetString(1247588820);
        }
        if (double.IsNaN(value))
        {
            return StringTable.GetString(1247189563);
        }
        return FormatHelper.FormatDoubleNinePlaces(value);
    }

    private static void Write(CommentNode comment, WriteContext context)
    {
        DocumentWriter writer = context.GetWriter();
        writer.StartElement(StringTable.GetString(1247588801));
        Write(comment.GetData(), writer);
        writer.EndElement(StringTable.GetString(1247588801));
    }

    /// <summary>
    /// Writes six attributes onto the element that is currently open. Each is formatted by
    /// EnumTables and left out when its text equals its default string, so a data set holding only
    /// defaults adds no attributes.
    /// </summary>
    private static void Write(TableDataSet data, DocumentWriter writer)
    {
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247602881), EnumTables.FormatCodeKinds(data.GetSections()), StringTable.GetString(1247103498));
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596972), EnumTables.FormatChannelKinds(data.GetTables()), StringTable.GetString(1247103659));
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596959), EnumTables.FormatBoolArray(data.GetFlags()), StringTable.GetString(1247031850));
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247113330), EnumTables.FormatIntArray(data.GetCounts()), StringTable.GetString(1247029289));
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247158336), EnumTables.FormatIntArray(data.GetOffsets()), StringTable.GetString(1247081335));
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247226413), EnumTables.FormatIntArray(data.GetLengths()), StringTable.GetString(1247029289));
    }

    private static void Write(FormatKey key, DocumentWriter writer)
    {
        writer.WriteAttribute(StringTable.GetString(1247136171), EnumTables.FormatCodeKind(key.GetCode()));
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596846), EnumTables.FormatLevelKind(key.GetLevel()), StringTable.GetString(1247158511));
        writer.WriteAttribute(StringTable.GetString(1247596836), key.GetTag());
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596972), EnumTables.FormatChannelKind(key.GetOption()), StringTable.GetString(1247103659));
    }

    /// <summary>
    /// Writes the end-key attributes under their own names. Code, level and option are skipped when
    /// they are the default, and tag is always written.
    /// </summary>
    private static void WriteSecondary(FormatKey key, DocumentWriter writer)
    {
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596898), EnumTables.FormatCodeKind(key.GetCode()), StringTable.GetString(1247103498));
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596892), EnumTables.FormatLevelKind(key.GetLevel()), StringTable.GetString(1247158511));
        writer.WriteAttribute(StringTable.GetString(1247596879), key.GetTag());
        writer.WriteAttributeIfNotDefault(StringTable.GetString(1247596862), EnumTables.FormatChannelKind(key.GetOption()), StringTable.GetString(1247103659));
    }
}
