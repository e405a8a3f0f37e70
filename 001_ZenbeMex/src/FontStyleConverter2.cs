/*
 * Converts a document Font into a set of named text-style properties. AppendFontProperties first
 * collects values from the font and its paragraph. It then fills in each entry of the static
 * Defaults whose name is still missing, and adds entries chosen by the option flags. Only after
 * that is the result added to the target. Because defaults only fill gaps, values taken from the
 * font keep priority over them.
 */
using System;
using ZenbeMex;

internal static class FontStyleConverter2
{
    /// <summary>
    /// Built once in the static constructor, and afterwards only enumerated.
    /// </summary>
    private static readonly AttributeBuilder Defaults;

    static FontStyleConverter2()
    {
        Defaults = new AttributeBuilder();
        Defaults.Add(StringTable2.Lookup(-2076904382), ColorValue2.Default);
        Defaults.Add(StringTable2.Lookup(-2076440638), StringTable2.Lookup(-2076726235));
        Defaults.Add(new string[] { StringTable2.Lookup(-2076888577) });
        Defaults.Add(StringTable2.Lookup(-2076936242), 10.0d, LengthUnit.Point);
        Defaults.Add(StringTable2.Lookup(-2076939897), StringTable2.Lookup(-2076939930));
        Defaults.Add(StringTable2.Lookup(-2076426632), StringTable2.Lookup(-2076939930));
        Defaults.Add(StringTable2.Lookup(-2076939850), StringTable2.Lookup(-2076939930));
        Defaults.Add(StringTable2.Lookup(-2076940039), StringTable2.Lookup(-2076939930));
        Defaults.Add(StringTable2.Lookup(-2076432218), StringTable2.Lookup(-2076936680));
        Defaults.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2077015067));
        Defaults.Add(new ArgumentList3(new ValueKind3[] { ValueKind3.None }));
        Defaults.Add(ValueKind3.None, ValueKind3.Normal, ValueKind3.Auto);
        Defaults.Add(StringTable2.Lookup(-2076939467), StringTable2.Lookup(-2076720842));
    }

    internal static void AppendFontProperties(AttributeBuilder target, Font font, ScriptKind script, ApplyOptions options, HtmlFontResolver fontResolver, ImageSaver imageSaver, bool inlineBorders)
    {
        AttributeBuilder properties = BuildFontProperties(font, script, fontResolver, imageSaver, inlineBorders);
        AddDefaults(properties);
        ApplyOptionsTo(properties, options);
        target.Add(properties);
    }

    private static AttributeBuilder BuildFontProperties(Font font, ScriptKind script, HtmlFontResolver fontResolver, ImageSaver imageSaver, bool inlineBorders)
    {
        AttributeBuilder properties = new AttributeBuilder();
        properties.Add(fontResolver.GetFontNames(font, script));
        // Bidi or complex-script text takes its size, bold and italic from the Bi variants.
        bool complex = font.Bidi || font.ComplexScript;
        double size = complex ? font.SizeBi : font.Size;
        // Raised or lowered text shrinks to two thirds, so 12 pt becomes 8 pt.
        if (font.GetVerticalPosition() != VerticalPosition.Baseline)
        {
            size *= 0.6666666666666666d;
        }
        properties.Add(StringTable2.Lookup(-2076936242), size, LengthUnit.Point);
        // Outline, emboss and engrave effects are also written as the bold value.
        if ((complex ? font.BoldBi : font.Bold) || font.Outline || font.Emboss || font.Engrave)
        {
            properties.Add(StringTable2.Lookup(-2076939850), StringTable2.Lookup(-2076720487));
        }
        if (complex ? font.ItalicBi : font.Italic)
        {
            properties.Add(StringTable2.Lookup(-2076939897), StringTable2.Lookup(-2076720490));
        }
        if (font.SmallCaps)
        {
            properties.Add(StringTable2.Lookup(-2076426632), StringTable2.Lookup(-2076430710));
        }
        if (font.AllCaps)
        {
            properties.Add(StringTable2.Lookup(-2076432218), StringTable2.Lookup(-2076830917));
        }
        ArgumentList3 decorations = new ArgumentList3();
        // Single and double strike-through map to the same line-through value.
        if (font.StrikeThrough || font.DoubleStrikeThrough)
        {
            decorations.Add(ValueKind3.LineThrough);
        }
        if (font.Underline != Underline.None)
        {
            decorations.Add(ValueKind3.Underline);
        }
        // With no decoration, an explicit None entry is still added, so the decoration entry is
        // always present.
        if (decorations.GetCount() == 0)
        {
            decorations.Add(ValueKind3.None);
        }
        properties.Add(decorations);
        if (font.Spacing != 0.0d)
        {
            properties.Add(StringTable2.Lookup(-2076940039), font.Spacing, LengthUnit.Point);
        }
        // A nonzero position wins over the subscript and superscript flags, and subscript is
        // checked before superscript.
        if (font.Position != 0.0d)
        {
            properties.Add(StringTable2.Lookup(-2076432183), font.Position, LengthUnit.Point);
        }
        else if (font.Subscript)
        {
            properties.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2076358169));
        }
        else if (font.Superscript)
        {
            properties.Add(StringTable2.Lookup(-2076432183), StringTable2.Lookup(-2076358165));
        }
        // Text color is written only when an imageSaver is given to resolve it.
        if (imageSaver != null)
        {
            ColorValue2 color = imageSaver.ResolveColor(font.GetTextColor());
            properties.Add(StringTable2.Lookup(-2076904382), color);
        }
        if (font.Hidden)
        {
            properties.Add(StringTable2.Lookup(-2076440638), StringTable2.Lookup(-2076936680));
        }
        // A highlight color takes precedence, and shading is applied only when there is no
        // highlight.
        if (!font.GetHighlightColor().IsEmpty())
        {
            properties.Add(StringTable2.Lookup(-2076939467), font.GetHighlightColor());
        }
        else
        {
            ShadingConverter.ApplyShading(font.Shading, properties);
        }
        StringTable3.AddBorder(properties, font.Border, inlineBorders);
        // Paragraph settings are read only when the font's parent is an Inline with a parent
        // paragraph, and otherwise both steps below are skipped.
        Inline inline = font.GetParent() as Inline;
        ParagraphFormat paragraphFormat = (inline != null && inline.ParentParagraph != null) ? inline.ParentParagraph.ParagraphFormat : null;
        // Auto and Baseline alignment add nothing, and other alignments add a shift under the same
        // name used for position above.
        if (paragraphFormat != null && paragraphFormat.BaselineAlignment != BaselineAlignment.Auto && paragraphFormat.BaselineAlignment != BaselineAlignment.Baseline)
        {
            properties.Add(new NamedAttribute(StringTable2.Lookup(-2076432183), FontSizeCalculator.GetBaselineShift(paragraphFormat.BaselineAlignment)));
        }
        if (paragraphFormat != null && paragraphFormat.LineSpacingRule == LineSpacingRule.Multiple)
        {
            // The spacing multiple becomes a rounded percentage, so 1.5 gives 150, and exactly 100
            // is left out.
            double percent = Math.Round(paragraphFormat.GetLineSpacingMultiple() * 100.0d);
            if (percent != 100.0d)
            {
                properties.AddPercent(StringTable2.Lookup(-2076940181), percent);
            }
        }
        return properties;
    }

    private static void AddDefaults(AttributeBuilder properties)
    {
        // Adds an entry only when its name is absent, so values already set keep priority.
        foreach (PropertyItem2 item in Defaults)
        {
            if (properties[item.GetName()] == null)
            {
                properties.Add(item);
            }
        }
    }

    private static void ApplyOptionsTo(AttributeBuilder properties, ApplyOptions options)
    {
        // Each flag is tested on its own, so several can apply in one call.
        if ((options & ApplyOptions.NoTextDecoration) != 0)
        {
            properties.Add(new ArgumentList3(new ValueKind3[] { ValueKind3.None }));
        }
        if ((options & ApplyOptions.ResetTextKinds) != 0)
        {
            properties.Add(ValueKind3.None, ValueKind3.Normal, ValueKind3.Auto);
        }
        if ((options & ApplyOptions.ResetBackground) != 0)
        {
            // Removing the entry first leaves the reset value as the only one stored under that
            // name.
            properties.Remove(StringTable2.Lookup(-2076939467));
            properties.Add(StringTable2.Lookup(-2076939467), StringTable2.Lookup(-2076720842));
        }
    }
}
