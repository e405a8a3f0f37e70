/*
 * Reads the child elements of one cell-properties element and stores each recognised child as a
 * numbered attribute on a CellProperties object. Inside a cell, only the merge children are read
 * and the rest are flushed with a warning. Elsewhere, each child name is compared in turn and sent
 * to a reader call or helper. Names that do not match go to a subclass hook and are skipped if it
 * declines them. The file also packs StyleFlags into a bitmask and keeps a swappable
 * GroupDescriptor collection that yields sorted distinct ids.
 */
using System.Collections.Generic;
using System.Linq;
using ZenbeMex.Tables;

internal abstract class FieldInstructionParser
{
    /// <summary>
    /// Receives one child element through Accepts. Its return value is not used.
    /// </summary>
    private readonly ItemFilter mAttrConsumer;

    /// <summary>
    /// Gets names the main loop does not recognise. Returning false makes the caller skip that
    /// element's whole subtree.
    /// </summary>
    protected abstract bool TryHandleOther(string name, DocumentWriter3 writer, CellProperties props);

    protected FieldInstructionParser(ItemFilter consumer)
    {
        mAttrConsumer = consumer;
    }

    /// <summary>
    /// Each child writes into the same props object, so a later child with the same attribute id
    /// replaces the earlier value.
    /// </summary>
    internal void ParseField(DocumentWriter3 writer, CellProperties props)
    {
        string name;
        ReaderBase2 reader = writer.CreateDocPropReader();
        reader.MoveToElement();
        // In the nested-cell case, only the merge children are read. The early return also skips
        // the final 3020 check.
        if (writer.GetNestingLevel().IsInCell())
        {
            ParseVerticalMerge(reader, props);
            return;
        }

        string mergeValue;
        int value;
        // The parent name is captured once so MoveToNextChild stops at the end of this element and
        // not at a nested element's end.
        string parentName = reader.GetLocalName();
        while (reader.MoveToNextChild(parentName))
        {
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076407209))
            {
                reader.FlushWarning();
            }
            else if (name == StringTable2.Lookup(-2076271396))
            {
                props.SetPreferredWidth(reader.ReadPreferredWidth(writer.GetParseState()));
            }
            else if (name == StringTable2.Lookup(-2076271487))
            {
                value = reader.ReadIntValue();
                // A read value of zero is stored as 1, so 0 becomes 1 and 3 stays 3.
                props.SetAttr(3900, value == 0 ? 1 : value);
            }
            else if (name == StringTable2.Lookup(-2076271414) || name == StringTable2.Lookup(-2076271419))
            {
                ParseTextValue(reader, props);
            }
            else if (name == StringTable2.Lookup(-2076271376) || name == StringTable2.Lookup(-2076271389))
            {
                mergeValue = reader.ReadValueString();
                // With no value string, a fixed table string is passed to ParseCellMerge instead
                // of null.
                if (mergeValue == null)
                    mergeValue = StringTable2.Lookup(-2076255262);
                props.SetAttr(3030, TableEnumConverter.ParseCellMerge(mergeValue));
            }
            else if (name == StringTable2.Lookup(-2076270844))
            {
                ParseBorders(writer, props, writer.GetParseState());
            }
            else if (name == StringTable2.Lookup(-2076939414) || name == StringTable2.Lookup(-2076799589) ||
                     name == StringTable2.Lookup(-2076939395) || name == StringTable2.Lookup(-2076799633))
            {
                // The attribute id comes from the element's own local name, so each of the four
                // names lands in its own slot.
                props.SetAttr(ValueConverter8.GetLocaleCode(reader.GetLocalName()), reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076406284))
            {
                props.SetAttr(3170, reader.ReadShading());
            }
            else if (name == StringTable2.Lookup(-2076270818))
            {
                // The toggle is stored negated: a true reading is saved as false under 3180.
                props.SetAttr(3180, !reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076271438))
            {
                props.SetAttr(3220, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076270812))
            {
                ParseMargins(reader, props, writer.GetParseState());
            }
            else if (name == StringTable2.Lookup(-2076271453) || name == StringTable2.Lookup(-2076270768))
            {
                props.SetAttr(3050, WordEnumMappings.ParseTextOrientation(reader.ReadValueString(), writer.GetParseState()));
            }
            else if (name == StringTable2.Lookup(-2076270796))
            {
                props.SetAttr(3190, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076270839))
            {
                props.SetAttr(3060, TableEnumConverter.ParseCellVerticalAlignment(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076887490))
            {
                mAttrConsumer.Accepts(writer);
            }
            else if (name == StringTable2.Lookup(-2076407096))
            {
                // This toggle goes to the writer's TableAttrs, not to the cell props.
                writer.TableAttrs.SetAttr(4040, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076357920))
            {
                // Recurses with the same writer and props. The nested element's children merge
                // into this cell's attributes, and the 3020 check runs once more at the end of the
                // inner call.
                ParseField(writer, props);
            }
            else if (!TryHandleOther(reader.GetLocalName(), writer, props))
            {
                // SkipToEnd moves past the unhandled subtree so the next MoveToNextChild lands on
                // a sibling.
                reader.SkipToEnd();
            }
        }
        // After all children are read, a merge value of CellMerge.Previous makes the cell drop
        // attribute 3020.
        if (props.GetVerticalMerge() == CellMerge.Previous)
            props.Remove(3020);
    }

    /// <summary>
    /// Loops over the current element's children only. Each of the two merge names goes to
    /// ParseTextValue, and any other child is flushed with a warning.
    /// </summary>
    private static void ParseVerticalMerge(ReaderBase2 reader, CellProperties props)
    {
        string name = reader.GetLocalName();
        while (reader.MoveToNextChild(name))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076271414) || reader.GetLocalName() == StringTable2.Lookup(-2076271419))
                ParseTextValue(reader, props);
            else
                reader.FlushWarning();
        }
    }

    /// <summary>
    /// Stores under 3040. When the value string is missing, the same fallback string used in the
    /// main loop is parsed instead.
    /// </summary>
    internal static void ParseTextValue(ReaderBase2 reader, CellProperties props)
    {
        string value = reader.ReadValueString();
        if (value == null)
            value = StringTable2.Lookup(-2076255262);
        props.SetAttr(3040, TableEnumConverter.ParseCellMerge(value));
    }

    /// <summary>
    /// Creates its own reader from the writer and loops until the fixed-named borders element ends.
    /// Each accepted name maps to an attribute id through GetLocaleCode.
    /// </summary>
    private static void ParseBorders(DocumentWriter3 writer, CellProperties props, ParseState3 state)
    {
        ReaderBase2 reader = writer.CreateDocPropReader();
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076270844)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076939414) || name == StringTable2.Lookup(-2076799633) ||
                name == StringTable2.Lookup(-2077014171) || name == StringTable2.Lookup(-2077014127) ||
                name == StringTable2.Lookup(-2077014131) || name == StringTable2.Lookup(-2077014081) ||
                name == StringTable2.Lookup(-2076799589) || name == StringTable2.Lookup(-2076939395))
            {
                props.SetAttr(ValueConverter8.GetLocaleCode(name), reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076934422) || name == StringTable2.Lookup(-2077014167))
            {
                // These two names also flag the parse state as mirrored before the border is
                // stored like the others.
                state.MarkMirrored();
                props.SetAttr(ValueConverter8.GetLocaleCode(name), reader.ReadBorder());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Six names map to four attribute ids. The two names that mark the state as mirrored share ids
    /// 3090 and 3100 with other names.
    /// </summary>
    private static void ParseMargins(ReaderBase2 reader, CellProperties props, ParseState3 state)
    {
        while (reader.MoveToNextChild(StringTable2.Lookup(-2076270812)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076939414))
            {
                ParseMargin(reader, props, 3070, state);
            }
            else if (name == StringTable2.Lookup(-2076939395))
            {
                ParseMargin(reader, props, 3090, state);
            }
            else if (name == StringTable2.Lookup(-2077014167))
            {
                state.MarkMirrored();
                ParseMargin(reader, props, 3090, state);
            }
            else if (name == StringTable2.Lookup(-2076799589))
            {
                ParseMargin(reader, props, 3080, state);
            }
            else if (name == StringTable2.Lookup(-2076799633))
            {
                ParseMargin(reader, props, 3100, state);
            }
            else if (name == StringTable2.Lookup(-2076934422))
            {
                state.MarkMirrored();
                ParseMargin(reader, props, 3100, state);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// A width whose kind is None stores nothing, so any value already held for that id is kept.
    /// </summary>
    private static void ParseMargin(ReaderBase2 reader, CellProperties props, int attr, ParseState3 state)
    {
        PreferredWidth width = reader.ReadPreferredWidth(state);
        if (width.GetKind() != PreferredWidthKind.None)
            props.SetAttr(attr, width.GetValue());
    }
}

/// <summary>
/// Boolean options plus six BorderLine2 slots. The offsets are not part of the bitmask.
/// </summary>
internal sealed class StyleFlags
{
    internal bool IsCompact;
    internal bool IsHeaderRow;
    internal bool IsFirstColumn;
    internal bool IsLastColumn;
    internal bool TablePosition;
    internal bool IsBandedColumns;
    internal bool SpaceBetweenColumns;
    internal OffsetValue StartOffset;
    internal OffsetValue EndOffset;
    internal BorderLine2 WidthBeforeFtsProp = new BorderLine2();
    internal BorderLine2 WidthAfterFtsProp = new BorderLine2();
    internal BorderLine2 HeightRuleProp = new BorderLine2();
    internal BorderLine2 RightIndentProp = new BorderLine2();
    internal BorderLine2 LeftIndentProp = new BorderLine2();
    internal BorderLine2 HeaderProp = new BorderLine2();

    public StyleFlags() { }

    /// <summary>
    /// Each flag or set border adds one fixed bit, and 0x0040 is never produced. For example,
    /// IsCompact and IsBandedColumns alone give 0x2000 | 0x0001 = 0x2001.
    /// </summary>
    internal int ToBitmask()
    {
        return (IsCompact ? 0x2000 : 0) | (WidthAfterFtsProp.IsSet() ? 0x1000 : 0) | (WidthBeforeFtsProp.IsSet() ? 0x0800 : 0) |
               (HeaderProp.IsSet() ? 0x0400 : 0) | (LeftIndentProp.IsSet() ? 0x0200 : 0) |
               (RightIndentProp.IsSet() ? 0x0100 : 0) | (HeightRuleProp.IsSet() ? 0x0080 : 0) |
               (IsHeaderRow ? 0x0020 : 0) | (IsFirstColumn ? 0x0010 : 0) |
               (IsLastColumn ? 0x0008 : 0) | (TablePosition ? 0x0004 : 0) | (SpaceBetweenColumns ? 0x0002 : 0) | (IsBandedColumns ? 0x0001 : 0);
    }
}

/// <summary>
/// Wraps a replaceable GroupDescriptor collection that starts as an empty List.
/// </summary>
internal sealed class ItemCollection2
{
    private ICollection<GroupDescriptor> mValues = new List<GroupDescriptor>();

    public ItemCollection2()
    {
    }

    public ICollection<GroupDescriptor> GetItems()
    {
        return mValues;
    }

    /// <summary>
    /// Keeps the given collection by reference, so later changes made through either side are
    /// visible to the other.
    /// </summary>
    public void SetItems(ICollection<GroupDescriptor> values)
    {
        mValues = values;
    }

    /// <summary>
    /// Lazily evaluated and reads the current collection when enumerated. For example, ids {5, 2,
    /// 5} yield 2 then 5.
    /// </summary>
    public IEnumerable<int> GetSortedDistinctIds()
    {
        return GetItems().Select((t) => t.Id).Distinct().OrderBy((t) => t);
    }

    /// <summary>
    /// Counts every item, duplicate ids included, so it can exceed the number of ids from
    /// GetSortedDistinctIds.
    /// </summary>
    public int GetItemCount()
    {
        return GetItems().Count;
    }
}
