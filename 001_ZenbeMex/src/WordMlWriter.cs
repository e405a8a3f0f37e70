/*
 * Writes a shape's wrapping and layout information as WordML elements through the context's
 * DocumentWriter. WriteElement is the entry point: it returns at once when the shape has no data,
 * and otherwise may write a group element and then always a shape element chosen by the format's
 * kind. Each kind-specific writer opens an element named from the prefix d, writes the shared
 * pattern block through WriteFormat, and closes the element; all but the None writer also write
 * effect items. Lookups that map kinds, formats and patterns to names throw ArgumentException for
 * unknown values.
 */
using ZenbeMex;
using System;

internal static class WordMlWriter
{
    /// <summary>
    /// For the four listed prefixes no outer wrapper is written, and the group is written only when
    /// the parent node is a group shape. Every other prefix gets a wrapper named from the prefix
    /// and the kind, and the group is written whenever that kind is not None.
    /// </summary>
    internal static void WriteElement(string d, ShapeAdapter e, WriteContext x)
    {
        if (e.GetShapeData() == null)
            return;

        if (d == StringTable.Get(1247588316)
            || d == StringTable.Get(1247250095)
            || d == StringTable.Get(1247034567)
            || d == StringTable.Get(1247594313))
        {
            if (e.GetParentNode() != null && e.GetParentNode().NodeType == NodeType.GroupShape)
                WriteGroup(d, e.GetShapeData().GetGroupBox(), x);

            WriteShape(d, x, e);
            return;
        }

        // The wrapper takes its name from GetFormatKind(), while WriteShape dispatches on
        // GetFormat().GetKind().
        string by = string.Format(StringTable.Get(1247188995), d, GetKindName(e.GetShapeData().GetFormatKind()));
        DocumentWriter @do = x.GetWriter();
        @do.WriteStartElement(by);

        FormatKind wrapType = e.GetShapeData().GetFormatKind();
        if (wrapType != FormatKind.None)
            WriteGroup(d, e.GetShapeData().GetGroupBox(), x);

        WriteShape(d, x, e);

        @do.WriteEndElement(by);
    }

    /// <summary>
    /// A null group box writes nothing. Otherwise a single element holds, in order: index and name
    /// attributes, a value, an optional flag, labels through the relationship writer when present,
    /// then effect items.
    /// </summary>
    private static void WriteGroup(string d, GroupBox e, WriteContext x)
    {
        if (e == null)
            return;

        DocumentWriter y = x.GetWriter();
        string @as = string.Format(StringTable.Get(1247588195), d);
        y.WriteStartElement(@as);
        y.WriteAttribute(StringTable.Get(1247139446), e.GetIndex().ToString());
        y.WriteAttribute(StringTable.Get(1247144043), e.GetName());
        y.WriteValue(StringTable.Get(1247598175), e.GetValue());
        y.WriteFlagIfSet(StringTable.Get(1247103430), e.GetFlag());
        LabelSet id = e.GetLabels();
        if (id != null)
        {
            DrawingRelationshipWriter.WriteRelationshipPart(StringTable.Get(1247589718), id.GetPrimaryText(), id.GetSecondaryText(), id.GetTertiaryText(), id.GetEffectList(), x);
        }

        DrawingWriter.WriteItems(e.GetEffectList(), x);

        y.WriteEndElement(@as);
    }

    private static void WriteShape(string d, WriteContext e, ShapeAdapter x)
    {
        BaseFormat y = x.GetShapeData().GetFormat();

        // Casts the format to the concrete type for its kind; a kind outside the six handled
        // values throws ArgumentException.
        switch (y.GetKind())
        {
            case FormatKind.Inline:
                WriteInline(d, (InlineFormat)y, e);
                break;
            case FormatKind.Floating:
                // Floating shapes default to the first name. For an adapter that resolves to
                // GroupShape, the second name is used unless the group is primary, and the cast
                // there requires that adapter to be a ShapeGroupData or it throws
                // InvalidCastException.
                string @as = StringTable.Get(1247598441);
                if (x.ResolveKind() == CellState2.GroupShape)
                    @as = ((ShapeGroupData)x).IsPrimary() ? StringTable.Get(1247598441) : StringTable.Get(1247600429);

                WriteFloating(d, @as, (DefaultProfile)y, e);
                break;
            case FormatKind.Square:
                WriteSquare(d, (DefaultKindProvider)y, e);
                break;
            case FormatKind.TopBottom:
                WriteTopBottom(d, (TopBottomFormat)y, e);
                break;
            case FormatKind.Through:
                WriteThrough(d, (ThroughFormat)y, e);
                break;
            case FormatKind.None:
                WriteNone(d, (NoneFormat)y, e);
                break;
            default:
                throw new ArgumentException(StringTable.Get(1247588179));
        }
    }

    private static void WriteNone(string d, NoneFormat e, WriteContext x)
    {
        DocumentWriter y = x.GetWriter();
        string @as = string.Format(StringTable.Get(1247588140), d);
        y.WriteStartElement(@as);

        WriteFormat(e, x);

        // The flag is written only when it is false, so this line can only ever output the false
        // value.
        if (!e.GetFlag())
            y.WriteFlag(StringTable.Get(1247594716), e.GetFlag());

        y.WriteEndElement(@as);
    }

    private static void WriteInline(string d, InlineFormat e, WriteContext x)
    {
        DocumentWriter y = x.GetWriter();

        // In Strict export mode the suffix switches for every prefix except one specific value;
        // other modes always use the default suffix.
        string @as = x.GetWarningInfo() == ExportMode3.Strict && d != StringTable.Get(1247590654)
                         ? StringTable.Get(1247594598)
                         : StringTable.Get(1247594816);
        // One prefix gets a fixed element name that ignores the suffix; every other prefix is
        // formatted together with the suffix chosen above.
        string by = d == StringTable.Get(1247034567)
                        ? StringTable.Get(1247588105)
                        : string.Format(StringTable.Get(1247188995), d, @as);

        y.WriteStartElement(by);

        WriteFormat(e, x);

        DrawingWriter.WriteItems(e.GetEffectList(), x);

        // Each distance element is written only when present, the first distance always before the
        // second.
        if (e.GetFirstDistance() != null)
        {
            WriteDistance(y, StringTable.Get(1247588095), e.GetFirstDistance());
        }

        if (e.GetSecondDistance() != null)
        {
            WriteDistance(y, StringTable.Get(1247588073), e.GetSecondDistance());
        }

        y.WriteEndElement(by);
    }

    /// <summary>
    /// Writes both halves of the pair as measure attributes inside an element named e.
    /// </summary>
    private static void WriteDistance(DocumentWriter d, string e, DistancePair x)
    {
        d.WriteStartElement(e);
        d.WriteMeasure(StringTable.Get(1247139446), x.GetFirst());
        d.WriteMeasure(StringTable.Get(1247604588), x.GetSecond());
        d.WriteEndElement(e);
    }

    /// <summary>
    /// e is the element suffix WriteShape picked, which lets non-primary group shapes use a
    /// different name.
    /// </summary>
    private static void WriteFloating(string d, string e, DefaultProfile x, WriteContext y)
    {
        DocumentWriter by = y.GetWriter();
        string @as = string.Format(StringTable.Get(1247188995), d, e);
        by.WriteStartElement(@as);

        WriteFormat(x, y);

        DrawingWriter.WriteItems(x.GetEffectList(), y);

        by.WriteEndElement(@as);
    }

    private static void WriteSquare(string d, DefaultKindProvider e, WriteContext x)
    {
        DocumentWriter @as = x.GetWriter();
        string y = string.Format(StringTable.Get(1247588058), d);
        @as.WriteStartElement(y);

        WriteFormat(e, x);

        DrawingWriter.WriteItems(e.GetEffectList(), x);

        @as.WriteEndElement(y);
    }

    private static void WriteTopBottom(string d, TopBottomFormat e, WriteContext x)
    {
        DocumentWriter @as = x.GetWriter();
        string y = string.Format(StringTable.Get(1247588045), d);
        @as.WriteStartElement(y);

        WriteFormat(e, x);

        DrawingWriter.WriteItems(e.GetEffectList(), x);

        @as.WriteEndElement(y);
    }

    private static void WriteThrough(string d, ThroughFormat e, WriteContext x)
    {
        DocumentWriter @as = x.GetWriter();
        string y = string.Format(StringTable.Get(1247588018), d);
        @as.WriteStartElement(y);

        // The flag is the first content of the element, written before the pattern block and
        // effect items.
        @as.WriteFlagIfSet(StringTable.Get(1247594747), e.GetFlag());

        WriteFormat(e, x);

        DrawingWriter.WriteItems(e.GetEffectList(), x);

        @as.WriteEndElement(y);
    }

    private static void WriteFormat(BaseFormat d, WriteContext e)
    {
        // An empty pattern set writes nothing at all, not even the enclosing element or its named
        // effect items.
        if (d.GetPatterns().GetCount() == 0)
        {
            return;
        }

        string x = StringTable.Get(1247024265);
        DocumentWriter y = e.GetWriter();
        // The element name joins a fixed prefix with a name from GetFormatName, a separate table
        // from the GetKindName table used for the outer wrapper.
        string @as = string.Format(StringTable.Get(1247188995), x, GetFormatName(d.GetKind()));
        y.WriteStartElement(@as);

        // Patterns are written in fixed enum order 0 through 13, and WritePattern skips unset
        // ones, so the output order does not depend on how the set stores its entries.
        WritePattern(PatternKind.Pattern0, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern1, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern2, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern3, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern4, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern5, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern6, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern7, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern8, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern9, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern10, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern11, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern12, d.GetPatterns(), y);
        WritePattern(PatternKind.Pattern13, d.GetPatterns(), y);

        // Named effect items reuse the fixed prefix x and come after all patterns, just before the
        // element closes.
        DrawingWriter.WriteItemsNamed(x, d.GetPatterns().GetEffectList(), e);
        y.WriteEndElement(@as);
    }

    private static void WritePattern(PatternKind d, PatternSet e, DocumentWriter x)
    {
        // A null value marks the pattern as unset, and nothing is written for it.
        object y = e.GetValue(d);
        if (y == null)
            return;

        x.WriteObject(GetPatternName(d), y);
    }

    /// <summary>
    /// Supplies the wrapper suffix for WriteElement; each of the six kinds has its own name.
    /// </summary>
    private static string GetKindName(FormatKind d)
    {
        switch (d)
        {
            case FormatKind.Inline:
                return StringTable.Get(1247595933);
            case FormatKind.Floating:
                return StringTable.Get(1247600307);
            case FormatKind.Square:
                return StringTable.Get(1247600366);
            case FormatKind.TopBottom:
                return StringTable.Get(1247596421);
            case FormatKind.Through:
                return StringTable.Get(1247595938);
            case FormatKind.None:
                return StringTable.Get(1247600279);
            default:
                throw new ArgumentException(StringTable.Get(1247588179));
        }
    }

    private static string GetFormatName(FormatKind d)
    {
        switch (d)
        {
            case FormatKind.Inline:
                return StringTable.Get(1247594687);
            case FormatKind.Floating:
                return StringTable.Get(1247598199);
            case FormatKind.Square:
                return StringTable.Get(1247594670);
            case FormatKind.TopBottom:
                return StringTable.Get(1247594653);
            case FormatKind.Through:
                return StringTable.Get(1247594638);
            case FormatKind.None:
                return StringTable.Get(1247594616);
            default:
                throw new ArgumentException(StringTable.Get(1247588179));
        }
    }

    /// <summary>
    /// Maps each of the fourteen pattern kinds to its element name; any other value throws with a
    /// separate message key.
    /// </summary>
    private static string GetPatternName(PatternKind d)
    {
        switch (d)
        {
            case PatternKind.Pattern0:
                return StringTable.Get(1247603531);
            case PatternKind.Pattern1:
                return StringTable.Get(1247603500);
            case PatternKind.Pattern2:
                return StringTable.Get(1247603527);
            case PatternKind.Pattern3:
                return StringTable.Get(1247603647);
            case PatternKind.Pattern4:
                return StringTable.Get(1247603563);
            case PatternKind.Pattern5:
                return StringTable.Get(1247603507);
            case PatternKind.Pattern6:
                return StringTable.Get(1247603558);
            case PatternKind.Pattern7:
                return StringTable.Get(1247603694);
            case PatternKind.Pattern8:
                return StringTable.Get(1247603664);
            case PatternKind.Pattern9:
                return StringTable.Get(1247603600);
            case PatternKind.Pattern10:
                return StringTable.Get(1247603618);
            case PatternKind.Pattern11:
                return StringTable.Get(1247594540);
            case PatternKind.Pattern12:
                return StringTable.Get(1247603576);
            case PatternKind.Pattern13:
                return StringTable.Get(1247594526);
            default:
                throw new ArgumentException(StringTable.Get(1247588000));
        }
    }
}
