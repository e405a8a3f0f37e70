/*
 * Builds a page selector from an at-rule. The rule's declarations are parsed, and "size" is
 * removed from them and kept as a separate value. Selectors come from the rule's prelude items
 * when those hold anything besides whitespace. The size is set on the result only when it is not
 * the default.
 */
using System;

internal static class SettingsLoader
{
    internal static PageSelector LoadSettings(AtKeywordRule input, ErrorReporter3 reporter)
    {
        if (input == null)
        {
            throw new ArgumentNullException(nameof(input));
        }
        CssDeclarationBlock declarations;
        PageSelector.PageSelectorList selectors = null;
        PageSelector result;
        PageSelector.PageSizeValue size = PageSelector.PageSizeValue.Default;
        declarations = CssStylesheetParser.ParseDeclarationList(new CssValueParser3(input.Provider()), true, reporter);
        if (declarations.Contains("size"))
        {
            size = (PageSelector.PageSizeValue)declarations["size"];
            // Removing the key keeps size out of the declaration block, so it is applied only
            // through SetSize.
            declarations.Remove("size");
        }
        if (!SequenceUtilities.IsNullOrEmpty<ComponentValue2>(input.Items()))
        {
            CssValueParser3 parser = new CssValueParser3(input.Items());
            // Empty or whitespace-only items leave the selector list null, which produces a
            // selector-less PageSelector.
            if (!parser.HasOnlyWhitespaceLeft())
            {
                selectors = PageSelectorParser.ParsePageSelectors(parser, reporter);
                if (selectors == null)
                {
                    // A failed selector parse discards the whole rule, declarations included.
                    return null;
                }
            }
        }
        if (selectors != null)
        {
            result = new PageSelector(selectors, declarations);
        }
        else
        {
            result = new PageSelector(declarations);
        }
        if (!size.IsDefault())
        {
            result.SetSize(size);
        }
        return result;
    }
}
