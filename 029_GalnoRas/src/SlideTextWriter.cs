/*
 * Turns slide paragraphs and bullet formats into CSS rules that are added to a PropertyCollection.
 * WriteParagraph gives the target element a generated class name, registers that name's rule, and
 * then hands the text portions to BulletFormatter. The two bullet writers each add a pair of rules
 * whose selectors come from a format template: one rule carries the bullet content, margin, font
 * and indent, and the other sets a transparent color.
 */
using System;
using Aspose.Slides;

internal static class SlideTextWriter
{
    private static void WriteParagraph(IParagraphFormatEffectiveData paraFormatData, IParagraph paragraph, OrdinalElement element, PropertyCollection builder, bool processAutomaticNumber)
    {
        if (paragraph == null)
        {
            return;
        }

        // Paragraph CSS comes from the end-of-paragraph portion format, falling back to the first
        // portion's format, or to null when there are no portions.
        DeclarationCollection css = ParagraphConverter.ConvertParagraph(paraFormatData, paragraph.EndParagraphPortionFormat ?? ((paragraph.Portions.Count != 0) ? paragraph.Portions[0].PortionFormat : null));
        string spanId = element.GenerateName();
        element.Attributes().Add(new ClassList(spanId + StringTable.Lookup(678707611), false));
        builder.Add(new NodeReference(new ElementName(spanId), css));
        // A paragraph without text still gets its class and rule, so an empty line keeps its
        // styling; only the portion processing is skipped.
        if (TextFlow.IsNullOrEmpty(paragraph.Text))
        {
            return;
        }

        BulletFormatter.ProcessPortions(paragraph.Portions, (ElementNode2)element, builder, processAutomaticNumber);
    }

    private static void WriteBulletStyles(IBulletFormatEffectiveData bullet, float horizontalIndent, string cssClassNameOrTagName, string cssTemplate, PropertyCollection builder)
    {
        DeclarationCollection css = new DeclarationCollection();
        char bulletChar;
        // A single UTF-16 char cannot hold half of a surrogate pair on its own, so such bullets
        // fall back to a plain bullet character.
        if (char.IsSurrogate(bullet.Char))
        {
            bulletChar = '•';
        }
        else
        {
            // Wingdings bullets are translated through SymbolMap, because their code points differ
            // from what the HTML font shows; other fonts use the character as stored.
            bulletChar = (bullet.Font.FontName.Equals("Wingdings", StringComparison.OrdinalIgnoreCase) ? ((char)SymbolMap.MapCodePoint(bullet.Char)) : bullet.Char);
        }

        css.Add(ContentKeyword.Parse("\"" + bulletChar + "\""));
        css.Add(MarginRightValue.FromCode(CssLength2.Create(10, CssLength2.Unit.Pt)));
        css.AddProperty(new FontFamilyValue(bullet.Font.FontName));
        css.Add(new FlaggedValue<LengthValue2>(LengthValue2.FromUnit(CssLength2.Create(horizontalIndent, CssLength2.Unit.Pt)), false));
        // The template's second placeholder is empty for the main rule and filled with a looked-up
        // suffix for the second, transparent rule below.
        NodeReference bullet1 = new NodeReference(SelectorParser.ParseSelectorText(string.Format(cssTemplate, cssClassNameOrTagName, string.Empty)), css);
        builder.Add(bullet1);
        DeclarationCollection css2 = new DeclarationCollection(new FlaggedValue<OptionalValue>(OptionalValue.FromValue(CssColor.Transparent2), false));
        builder.Add(new NodeReference(SelectorParser.ParseSelectorText(string.Format(cssTemplate, cssClassNameOrTagName, StringTable.Lookup(678707684))), css2));
    }

    private static void WriteNumberedBulletStyles(IBulletFormatEffectiveData bullet, float horizontalIndent, string cssClassNameOrTagName, string textRunCssClassName, string cssTemplate, PropertyCollection builder)
    {
        DeclarationCollection css = new DeclarationCollection();
        string bulletClassName = string.Format("{0}{1}", cssClassNameOrTagName, textRunCssClassName);
        // Appending an empty string leaves the name unchanged, so the CSS content equals the
        // joined class names.
        string bulletClassNameWithSize = string.Format("{0}{1}", bulletClassName, string.Empty);
        // The counter is named after the class or tag, so each list keeps its own numbering.
        css.Add(CounterIncrement.FromText(cssClassNameOrTagName));
        css.Add(ContentKeyword.Parse(bulletClassNameWithSize));
        css.Add(MarginRightValue.FromCode(CssLength2.Create(10, CssLength2.Unit.Pt)));
        css.AddProperty(new FontFamilyValue(bullet.Font.FontName));
        css.Add(new FlaggedValue<LengthValue2>(LengthValue2.FromUnit(CssLength2.Create(horizontalIndent, CssLength2.Unit.Pt)), false));
        NodeReference bullet1 = new NodeReference(SelectorParser.ParseSelectorText(string.Format(cssTemplate, cssClassNameOrTagName, string.Empty)), css);
        builder.Add(bullet1);

        DeclarationCollection css2 = new DeclarationCollection(new FlaggedValue<OptionalValue>(OptionalValue.FromValue(CssColor.Transparent2), false));
        builder.Add(new NodeReference(SelectorParser.ParseSelectorText(string.Format(cssTemplate, cssClassNameOrTagName, StringTable.Lookup(678707684))), css2));
    }
}
