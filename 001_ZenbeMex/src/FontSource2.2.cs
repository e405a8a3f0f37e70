/*
 * Wraps a property bag as a font-variant record and answers font queries from its entries. Name
 * lookups scan a separated list under one key, and the embedded-font query returns conditions from
 * a filter value under another key. Two tri-state properties are combined into bit flags 1 and 2,
 * which are cast to both the System.Drawing and the embedded font style enums.
 */
using System.Collections.Generic;

internal sealed class FontSource2 : ContextBoundItem
{
    private readonly PropertyBag5 mProperties;

    /// <summary>
    /// Stores the bag as given, with no null check.
    /// </summary>
    internal FontSource2(PropertyBag5 properties) : base(RecordKind4.FontVariant)
    {
        mProperties = properties;
    }

    internal bool ContainsFontName(string name)
    {
        // Returns false if the key is missing or its value is not a SeparatedList. Entries that
        // are neither strings nor text runs are skipped, and the first match returns true.
        PropertyItem2 item = GetSource()[StringTable2.Lookup(-2076939887)];

        if (item != null && (object)item.GetValue() is SeparatedList)
        {
            for (int i = 0; i < item.GetValue().GetCount(); i++)
            {
                ValueKind3 child = item.GetValue()[i];
                ElementKind kind = child.GetKind();
                string variantName;

                switch (kind)
                {
                    case ElementKind.String:
                        variantName = ((StringArgument)(object)child).GetRawValue();
                        break;
                    case ElementKind.TextRun:
                        variantName = ((TextRun3)(object)child).GetText();
                        break;
                    default:
                        continue;
                }

                if (StringHelper.Matches(name, variantName))
                {
                    return true;
                }
            }
        }

        return false;
    }

    internal IList<FieldInstruction> GetEmbeddedFonts()
    {
        PropertyItem2 item = GetSource()[StringTable2.Lookup(-2076939928)];
        // Yields null, not an empty list, when the key is absent or holds another value type.
        if (item != null && (object)item.GetValue() is FilterCriteria2)
            return ((FilterCriteria2)(object)item.GetValue()).Conditions();

        return null;
    }

    internal System.Drawing.FontStyle GetFontStyle()
    {
        // Bit 1 is Bold and bit 2 is Italic in System.Drawing.FontStyle.
        return (System.Drawing.FontStyle)GetStyleFlags();
    }

    internal ZenbeMex.Fonts.EmbeddedFontStyle GetEmbeddedFontStyle()
    {
        return (ZenbeMex.Fonts.EmbeddedFontStyle)GetStyleFlags();
    }

    internal override string GetCaption()
    {
        return StringTable2.Lookup(-2076426659) + GetSource().GetEntries().GetCount() + StringTable2.Lookup(-2076426687);
    }

    internal PropertyBag5 GetSource()
    {
        return mProperties;
    }

    private int GetStyleFlags()
    {
        // Only TriState.True sets a bit; both true gives 1 | 2 = 3. The second flag is read
        // through the inherited variant.
        return 0
               | (FontSizeCalculator.ReadTriState(GetSource(), StringTable2.Lookup(-2076939850)) == TriState.True ? 1 : 0)
               | (FontSizeCalculator.ReadInheritedTriState(GetSource(), StringTable2.Lookup(-2076939897)) == TriState.True ? 2 : 0)
            ;
    }
}
