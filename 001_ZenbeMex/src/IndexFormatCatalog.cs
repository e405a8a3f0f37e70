/*
 * Describes seven index formats as FormatSpec objects, which are built once when the type
 * initializes, and recognizes which format a document uses. Each spec keeps a FormatEntry for the
 * index heading and nine other style identifiers. ApplyDefaults sets shared font values and nine
 * stepped indents, and each Create method then tunes the heading. DetectFormat compares every
 * non-Template spec with the document's styles, property by property, and falls back to Template
 * when none fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Tables;
using ZenbeMex.Markup;
internal static partial class IndexFormatCatalog
{
    /// <summary>
    /// The capacity of 7 matches the seven entries. DetectFormat takes the first match in this
    /// dictionary's enumeration order, and Dictionary does not guarantee that this order follows
    /// insertion order.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ZenbeMex.Fields.FieldIndexFormat, FormatSpec> Formats = new System.Collections.Generic.Dictionary<ZenbeMex.Fields.FieldIndexFormat, FormatSpec>(7)
    {
        { ZenbeMex.Fields.FieldIndexFormat.Classic, CreateClassic() },
        { ZenbeMex.Fields.FieldIndexFormat.Fancy, CreateFancy() },
        { ZenbeMex.Fields.FieldIndexFormat.Modern, CreateModern() },
        { ZenbeMex.Fields.FieldIndexFormat.Bulleted, CreateBulleted() },
        { ZenbeMex.Fields.FieldIndexFormat.Formal, CreateFormal() },
        { ZenbeMex.Fields.FieldIndexFormat.Simple, CreateSimple() },
        { ZenbeMex.Fields.FieldIndexFormat.Template, CreateTemplate() }
    };
    private static IndexFormatCatalog.FormatSpec CreateClassic()
    {
        IndexFormatCatalog.FormatSpec spec = new IndexFormatCatalog.FormatSpec();

        ApplyDefaults(spec, 18);

        IndexFormatCatalog.FormatEntry entry = spec.bftu()[ZenbeMex.StyleIdentifier.IndexHeading];
        // After bfuc(), the heading chain applies 26 and font slot 131076. The other formats
        // differ mainly in these chain arguments and in the paragraph settings that follow.
        IndexFormatCatalog.FormatEntry heading = entry.bfuc().bfua(26).bfua((FontSlot2)131076);

        heading.bfub().SetAlignment(ZenbeMex.ParagraphAlignment.Center);
        heading.bfub().SetSpaceBefore(240);
        heading.bfub().SetSpaceAfter(120);

        return spec;
    }
    private static IndexFormatCatalog.FormatSpec CreateFancy()
    {
        IndexFormatCatalog.FormatSpec spec = new IndexFormatCatalog.FormatSpec();

        ApplyDefaults(spec, 18);

        IndexFormatCatalog.FormatEntry entry = spec.bftu()[ZenbeMex.StyleIdentifier.IndexHeading];
        IndexFormatCatalog.FormatEntry heading = entry.bfuc().bfua((FontSlot2)65540);
        heading.bfub().SetAlignment(ZenbeMex.ParagraphAlignment.Center);
        heading.bfub().SetSpaceBefore(240);
        heading.bfub().SetSpaceAfter(120);

        ZenbeMex.Border border = new ZenbeMex.Border();
        border.LineStyle = ZenbeMex.LineStyle.Double;
        border.LineWidth = 0.75;
        border.Shadow = true;

        heading.bfub().SetTopBorder(border);
        heading.bfub().SetRightBorder(border);
        heading.bfub().SetBottomBorder(border);
        heading.bfub().SetLeftBorder(border);

        return spec;
    }
    private static IndexFormatCatalog.FormatSpec CreateModern()
    {
        IndexFormatCatalog.FormatSpec spec = new IndexFormatCatalog.FormatSpec();

        ApplyDefaults(spec, 18);

        IndexFormatCatalog.FormatEntry entry = spec.bftu()[ZenbeMex.StyleIdentifier.IndexHeading];
        IndexFormatCatalog.FormatEntry heading = entry.bfuc().bfud().bfua(26).bfua((FontSlot2)131076);
        heading.bfub().SetSpaceBefore(360);
        heading.bfub().SetSpaceAfter(240);

        ZenbeMex.Border border = new ZenbeMex.Border();
        border.LineStyle = ZenbeMex.LineStyle.Single;
        border.LineWidth = 1.5;

        heading.bfub().SetTopBorder(border);

        return spec;
    }
    private static IndexFormatCatalog.FormatSpec CreateBulleted()
    {
        IndexFormatCatalog.FormatSpec spec = new IndexFormatCatalog.FormatSpec();

        ApplyDefaults(spec, 18);

        IndexFormatCatalog.FormatEntry entry = spec.bftu()[ZenbeMex.StyleIdentifier.IndexHeading];
        // Bulleted uses 28 and slot 65540 and indents the heading start by 140.
        IndexFormatCatalog.FormatEntry heading = entry.bfuc().bfua(28).bfua((FontSlot2)65540);
        heading.bfub().SetIndentStart(140);
        heading.bfub().SetSpaceBefore(240);
        heading.bfub().SetSpaceAfter(120);

        return spec;
    }
    private static IndexFormatCatalog.FormatSpec CreateFormal()
    {
        IndexFormatCatalog.FormatSpec spec = new IndexFormatCatalog.FormatSpec();

        // Formal and Simple pass 20 instead of 18 to ApplyDefaults; Formal also adds bfud() and
        // uses 20 in the heading chain.
        ApplyDefaults(spec, 20);

        IndexFormatCatalog.FormatEntry entry = spec.bftu()[ZenbeMex.StyleIdentifier.IndexHeading];
        IndexFormatCatalog.FormatEntry heading = entry.bfuc().bfud().bfua(20).bfua((FontSlot2)131076);
        heading.bfub().SetSpaceBefore(120);
        heading.bfub().SetSpaceAfter(120);

        return spec;
    }
    private static IndexFormatCatalog.FormatSpec CreateSimple()
    {
        IndexFormatCatalog.FormatSpec spec = new IndexFormatCatalog.FormatSpec();

        ApplyDefaults(spec, 20);

        IndexFormatCatalog.FormatEntry entry = spec.bftu()[ZenbeMex.StyleIdentifier.IndexHeading];
        // Simple skips bfuc() and sets no space-before value, only zero space after.
        IndexFormatCatalog.FormatEntry heading = entry.bfua(20).bfua((FontSlot2)131076);
        heading.bfub().SetSpaceAfter(0);

        return spec;
    }
    private static IndexFormatCatalog.FormatSpec CreateTemplate()
    {
        IndexFormatCatalog.FormatSpec spec = new IndexFormatCatalog.FormatSpec();

        // Template gets the indents but not ApplyFontDefaults, so none of the values that method
        // writes are set. DetectFormat never tests this spec and returns it only as the fallback.
        ApplyIndents(spec);

        spec.bftv(1650, new LineSpacing2(240, ZenbeMex.LineSpacingRule.Multiple));

        IndexFormatCatalog.FormatEntry entry = spec.bftu()[ZenbeMex.StyleIdentifier.IndexHeading];
        IndexFormatCatalog.FormatEntry heading = entry.bfuc();
        heading.bfua().afgc(FontInfo4.eidm((FontSlot2)65540));
        heading.bfua().afgd(FontInfo4.eidm((FontSlot2)65539));
        heading.bfua().afgw(FontInfo4.eidm((FontSlot2)65540));
        heading.bfua().afgn(FontInfo4.eidm((FontSlot2)65538));

        return spec;
    }
    private static void ApplyDefaults(IndexFormatCatalog.FormatSpec descriptor, int indentAbove)
    {
        ApplyFontDefaults(descriptor, indentAbove);
        ApplyIndents(descriptor);
    }
    /// <summary>
    /// Of the five ids written here, 230, 240, 270 and 350 are in the list that Matches ignores on
    /// the paragraph view; only 190 is not.
    /// </summary>
    private static void ApplyFontDefaults(IndexFormatCatalog.FormatSpec descriptor, int indentAbove)
    {
        descriptor.bftu(190, indentAbove);
        descriptor.bftu(350, indentAbove);
        descriptor.bftu(230, FontInfo4.eidm((FontSlot2)131076));
        descriptor.bftu(240, FontInfo4.eidm((FontSlot2)131076));
        descriptor.bftu(270, FontInfo4.eidm((FontSlot2)131076));
    }
    private static void ApplyIndents(IndexFormatCatalog.FormatSpec descriptor)
    {
        // Index levels are indented in steps of 220, so level n gets 220 times n: Index4 gets 880
        // and Index9 gets 1980. Id 1170 is set to minus one step and is among the ids the frame
        // comparison ignores.
        descriptor.bftv(1170, -220);
        descriptor.bftv(1220, 0);

        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index1].bfub().SetIndentStart(220);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index2].bfub().SetIndentStart(440);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index3].bfub().SetIndentStart(660);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index4].bfub().SetIndentStart(880);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index5].bfub().SetIndentStart(1100);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index6].bfub().SetIndentStart(1320);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index7].bfub().SetIndentStart(1540);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index8].bfub().SetIndentStart(1760);
        descriptor.bftu()[ZenbeMex.StyleIdentifier.Index9].bfub().SetIndentStart(1980);
    }
    internal static ZenbeMex.Fields.FieldIndexFormat DetectFormat(ZenbeMex.Document doc)
    {
        // Template is skipped because it is the fallback returned when no other spec matches.
        foreach (var formatDesc in Formats)
        {
            if (formatDesc.Key == ZenbeMex.Fields.FieldIndexFormat.Template)
                continue;

            if (Matches(doc, formatDesc.Value))
                return formatDesc.Key;
        }
        return ZenbeMex.Fields.FieldIndexFormat.Template;
    }
    private static bool Matches(ZenbeMex.DocumentBase doc, IndexFormatCatalog.FormatSpec descriptor)
    {
        // Every style in the spec must match. Values from bfua() are read back through
        // StyleParagraphView and values from bfub() through StyleFrameView, each with its own
        // ignored ids, and the first mismatch ends the check.
        foreach (KeyValuePair<ZenbeMex.StyleIdentifier, IndexFormatCatalog.FormatEntry> styleDefinition in descriptor.bftu())
        {
            ZenbeMex.Style style = doc.Styles[styleDefinition.Key];

            if (!MatchesProperties(new StyleParagraphView(style), styleDefinition.Value.bfua(), 230, 240, 270, 350, 250, 260))
                return false;
            if (!MatchesProperties(new StyleFrameView(style), styleDefinition.Value.bfub(), 1160, 1170))
                return false;
        }

        return true;
    }
    private static bool MatchesProperties(IndexFormatCatalog.IPropertyReader accessor, PropertyMap formattingState, params int[] ignoredPropertyIds)
    {
        // Only ids present in formattingState are compared, so a style with extra settings still
        // matches. For example, a map holding 190 and 230 compares just 190 against
        // accessor.GetValue(190), using the spec value's Equals, because 230 is ignored.
        for (int i = 0; i < formattingState.Count(); i++)
        {
            int propertyId = formattingState.KeyAt(i);

            if (Array.IndexOf(ignoredPropertyIds, propertyId) != -1)
                continue;

            object value = formattingState[propertyId];
            object styleValue = accessor.GetValue(propertyId);

            if (!value.Equals(styleValue))
                return false;
        }

        return true;
    }

    private sealed partial class FormatSpec
    {
        private readonly Dictionary<StyleIdentifier, FormatEntry> styles;
        internal FormatSpec()
        {
            styles = new Dictionary<StyleIdentifier, FormatEntry>();
            // Entries are created up front for IndexHeading and the identifiers 10 to 18, so later
            // lookups by these keys find an entry.
            bftu()[ZenbeMex.StyleIdentifier.IndexHeading] = new FormatEntry();
            for (int i = 10; i <= 18; i++)
                bftu()[(ZenbeMex.StyleIdentifier)i] = new FormatEntry();
        }
    }

    private sealed partial class StyleParagraphView : IndexFormatCatalog.IPropertyReader
    {
        private readonly ZenbeMex.Style style;
        /// <summary>
        /// Adapts a style so that MatchesProperties can read the values compared against an entry's
        /// bfua() map.
        /// </summary>
        public StyleParagraphView(ZenbeMex.Style style)
        {
            this.style = style;
        }
    }

    private sealed partial class StyleFrameView : IndexFormatCatalog.IPropertyReader
    {
        private readonly ZenbeMex.Style style;
        /// <summary>
        /// Adapts a style for comparison against an entry's bfub() map.
        /// </summary>
        public StyleFrameView(ZenbeMex.Style style)
        {
            this.style = style;
        }
    }
    private sealed partial class FormatEntry
    {
        private readonly FontProperties font;
        private readonly ParagraphFormatData2 paragraph;

        /// <summary>
        /// Each entry gets its own FontProperties and ParagraphFormatData2, so settings made
        /// through one style's entry do not reach another entry.
        /// </summary>
        internal FormatEntry()
        {
            this.font = new FontProperties();
            this.paragraph = new ParagraphFormatData2();
        }
    }
    /// <summary>
    /// Reads one style property by numeric id, which is what MatchesProperties needs.
    /// </summary>
    private interface IPropertyReader
    {
        object GetValue(int id);
    }
}
