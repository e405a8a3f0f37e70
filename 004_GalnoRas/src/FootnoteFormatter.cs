/*
 * Produces note-mark text and note-reference CSS. FormatNumber turns a positive note number into
 * its mark text for the chosen numbering style. ApplyReferenceStyle turns the font of a note's
 * first inline into CSS, either as a shared "sup" class rule plus any leftover differences or as
 * direct declarations only. A static map from document Guid to NoteSettings is shared across
 * calls, with a lock object beside it. Each NoteSettings holds three ElementNode4 generators, set
 * once in its constructor, and footnote and endnote options.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using System;
using System.Collections.Generic;

internal static partial class FootnoteFormatter
{
    private static readonly Dictionary<Guid, NoteSettings> settingsByDocument = new Dictionary<Guid, NoteSettings>();
    private static readonly object syncRoot = new object();

    private static string FormatNumber(int number, NumberStyle numberStyle)
    {
        // Marks start at 1, so zero or a negative number throws before any style is looked at.
        if (number < 1)
        {
            throw new ArgumentOutOfRangeException("number", "Internal error - The current index out of range");
        }
        switch (numberStyle)
        {
            case NumberStyle.LowercaseRoman:
                return RomanNumerals.ToRoman(number, false);

            case NumberStyle.UppercaseRoman:
                return RomanNumerals.ToRoman(number, true);

            case NumberStyle.Arabic:
            // Both digit styles give plain digits here, so 12 becomes "12" for the full-width
            // style too.
            case NumberStyle.DecimalFullWidth:
                return number.ToString();

            case NumberStyle.LowercaseLetter:
                return ColumnNameHelper.ToColumnName(number, false);

            case NumberStyle.UppercaseLetter:
                return ColumnNameHelper.ToColumnName(number, true);

            case NumberStyle.ChicagoManual:
                return SymbolNumberFormatter.ToSymbols(number);
        }
        // An enum value that no case matches falls out of the switch and ends here, with both its
        // name and its numeric value in the message.
        throw new InvalidOperationException(string.Format("Internal error - unexpected NumberStyle value '{0}' ('{1}') while generating footnote mark for the number '{2}'", numberStyle, (int)numberStyle, number));
    }

    private static void ApplyReferenceStyle(CompositeNode noteNode, StyleSheet styleSheet, DocumentNode context)
    {
        // The cast assumes the note's first child is a Paragraph; an empty paragraph has no inline
        // to style, so nothing is exported.
        Paragraph paragraph = (Paragraph)noteNode.FirstChild;
        if (paragraph.Count == 0)
        {
            return;
        }
        Inline inline = (Inline)paragraph.FirstChild;
        Style style = inline.Font.Style;
        CssDeclarationBlock declaration = null;
        // Only built-in character styles other than the default paragraph font become a class
        // rule.
        if ((style != null) && style.BuiltIn && (style.Type == StyleType.Character) && (style.StyleIdentifier != StyleIdentifier.DefaultParagraphFont))
        {
            string key = style.StyleIdentifier.ToString();
            ComplexSelector selector = new ComplexSelector(new StringKey("sup"), new ClassName(key), null, null);
            // An existing rule for the same "sup" plus class selector is reused, so each style
            // gets a single rule in the sheet; otherwise one is built from the style and added
            // under that selector.
            StyleEntry entry = styleSheet.GetRuleSet(selector, false);
            if (entry != null)
            {
                declaration = entry.Declarations();
            }
            else
            {
                StyleEntry created = StyleCssExporter.ToCssRule(style, context.Options().ExpandStyles());
                declaration = created.Declarations();
                created.SetSelector(selector);
                styleSheet.Add(created);
            }
            // The class name is recorded whether the rule was found or newly created.
            context.GetContext().ExportedClassNames().Add(key);
        }
        CssDeclarationBlock direct = new CssDeclarationBlock();
        CssDeclarationBlock computed = new CssDeclarationBlock();
        WordCssConverter.ConvertFontInto(inline.Font, null, direct, computed);
        if ((declaration != null) && !declaration.IsEmpty())
        {
            // Only declarations that differ between the class rule and the inline's computed font
            // are emitted; if they match, the class alone is enough and the method returns.
            CssDeclarationBlock difference = StyleSheetHelpers.SubtractDeclarations(declaration, computed);
            if (difference.IsEmpty())
            {
                return;
            }
            // A null declaration block is passed to get a fresh span style, which must still be
            // empty before the difference is merged in.
            CssDeclarationBlock span = StyleSheetHelpers.GetOrCreateStyle(context, null, styleSheet);
            if (!span.IsEmpty())
            {
                throw new InvalidOperationException("Internal error - declaration block for the newly created SPAN should be empty at this point");
            }
            span.MergeFrom(difference, false);
            return;
        }
        // Without a class rule, the inline's direct font formatting alone decides whether a style
        // is created.
        if (direct.IsEmpty())
        {
            return;
        }
        StyleSheetHelpers.GetOrCreateStyle(context, direct, styleSheet);
    }

    private sealed partial class NoteSettings
    {
        private ElementNode4 footnoteGenerator;
        private ElementNode4 runGenerator;
        private ElementNode4 endnoteGenerator;
        private FootnoteOptions footnoteOptions;
        private EndnoteOptions endnoteOptions;

        internal NoteSettings(ElementNode4 markupGeneratorForFootnote, ElementNode4 markupGeneratorForRun, ElementNode4 markupGeneratorForEndnote)
        {
            this.SetFootnoteGenerator(markupGeneratorForFootnote);
            this.SetRunGenerator(markupGeneratorForRun);
            this.SetEndnoteGenerator(markupGeneratorForEndnote);
        }
    }
}
