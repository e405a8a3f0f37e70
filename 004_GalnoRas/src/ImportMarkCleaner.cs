/*
 * Removes the "-aw-import" property from CSS declaration blocks that mark spans in an editable
 * document, and reports how many blocks it cleaned. Each span in the body is checked for a
 * whitespace item equal to Ignore, both in its inline style and in every rule set that matches it.
 * The blocks holding such an item are collected. They are cleaned only when the span has child
 * elements or real text.
 */
using GalnoRas.Editor;
using System;
using System.Collections.Generic;

internal static class ImportMarkCleaner
{
    /// <summary>
    /// Throws on a null document. The result adds one per collected block, and a block is collected
    /// once for each Ignore item it holds, so the count can exceed the number of distinct blocks.
    /// </summary>
    internal static int RemoveImportMarks(EditableDocument input)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        HtmlDom2 model = input.GetModel();
        int removedCount = 0;
        List<DocumentNode> spans = model.GetBody().FindByElementName("span");
        for (int i = 0;i< spans.Count;i++)
        {
            SpanElement2 span = (SpanElement2)spans[i];
            List<CssDeclarationBlock> blocks = new List<CssDeclarationBlock>();
            bool hasInlineMark = false;
            IEquatableCssValue styleValue = span.GetContext().bebh("style");
            if (styleValue != null)
            {
                InlineStyle inlineStyle = (InlineStyle)styleValue;
                foreach (IValueItem item in inlineStyle.Declarations())
                {
                    if (item is CssWhitespaceProperty property && property == CssWhitespaceProperty.Ignore)
                    {
                        hasInlineMark = true;
                        blocks.Add(inlineStyle.Declarations());
                    }
                }
            }
            bool hasRuleMark = false;
            // Rule sets matching the span add their blocks beside the inline one, so marks from
            // both sources are cleaned together.
            foreach (StyleEntry entry in SelectorMatcher.FilterElements((DocumentNode)span, input.GetModel().GetRuleSets()))
            {
                foreach (IValueItem ruleItem in entry.xco())
                {
                    if (ruleItem is CssWhitespaceProperty ruleProperty && ruleProperty == CssWhitespaceProperty.Ignore)
                    {
                        hasRuleMark = true;
                        blocks.Add(entry.xco());
                    }
                }
            }

            if (hasInlineMark || hasRuleMark)
            {
                var str = span.GetText();
                var text = (str ?? "").Trim();
                // && binds tighter than ||. Any child element is enough to clean. Without
                // children, text that is blank or exactly "&nbsp;" keeps its marks.
                if (span.CountChildElements() != 0 || !string.IsNullOrWhiteSpace(text) && !text.Equals("&nbsp;"))
                {
                    foreach (CssDeclarationBlock block in blocks)
                        block.Remove("-aw-import");
                    removedCount += blocks.Count;
                }
            }
        }
        return removedCount;
    }

}
