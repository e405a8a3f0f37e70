/*
 * Rewrites the text of document items whose IsValid is false: each marker string followed by a run
 * of formula characters is emitted as a formatted interactive element, and the rest of the text is
 * copied unchanged. CountFormulas walks the document's descendants, calls ProcessText for each
 * such item and sums the counts it returns. ProcessText does the scanning and writes into a writer
 * supplied by the caller.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal static class FormulaProcessor
{
    internal static int CountFormulas(HtmlExportDocument document)
    {
        var nodes = document.GetDocumentInfo().GetDescendants();

        var counter = 0;
        foreach (var child in nodes)
        {
            if (!(child is TextItem textElement) || textElement.IsValid())
            {
                continue;
            }

            // The pooled builder backs the writer. ReturnBuilder runs only after the writer is
            // flushed and disposed, and its result replaces the item's text. An item with empty
            // text makes ProcessText throw out of this loop.
            var sb = StringBuilderPool.RentBuilder();
            using (var text = new StringWriter(sb))
            {
                var c = ProcessText(textElement.GetText2(), text, QuoteStyle.DoubleQuote); text.Flush();
                counter += c;
            }
            textElement.SetText(StringBuilderPool.ReturnBuilder(sb));
        }

        return counter;
    }

    internal static int ProcessText(string s, TextWriter writer, QuoteStyle style)
    {
        if (string.IsNullOrEmpty(s)) throw new ArgumentOutOfRangeException(StringTable.Lookup(678672425), s, StringTable.Lookup(678672422));
        if (writer == null) throw new ArgumentNullException(StringTable.Lookup(678672403));

        var openingTags = TextFlow.FindAll(s, StringComparison.OrdinalIgnoreCase, new string[] { StringTable.Lookup(678642064), StringTable.Lookup(678642146) });

        if (openingTags.Count == 0)
        {
            writer.Write(s);
            return 0;
        }

        // The search limit below uses openingTags[i + 1].GetStart(), so this relies on Sort
        // leaving the tags in ascending start order.
        openingTags.Sort();

        var lexicalOpeningTags = new List<StringSlice>(openingTags.Count);

        for (int i = 0; i < openingTags.Count; ++i)
        {
            var openingTag = openingTags[i];
            // Scanning stops at the character before the next tag, or at the end of the string.
            // Example: a tag at 2–3 in a 7-character string, with formula characters at 4 and 5
            // and a non-formula character at 6. endSearchAt is 6; j = 4 and 5 raise the count to
            // 2; j = 6 fails, so the slice is 2–5. If index 4 failed instead, the tag would be
            // dropped. A tag with no characters before the limit is dropped as well.
            int endSearchAt = (i == (openingTags.Count - 1)) ? s.Length - 1 : openingTags[i + 1].GetStart() - 1;

            var closingTagsCount = 0;
            for (int j = openingTag.GetEnd() + 1; j <= endSearchAt; ++j)
            {
                var c = IsFormulaChar(s[j]);

                if (c && j == endSearchAt)
                {
                    var segment = StringSlice.CreateBetween(s, openingTag.GetStart(), j);
                    lexicalOpeningTags.Add(segment);
                    break;
                }

                if (!c || j >= endSearchAt)
                {
                    if (!c && closingTagsCount > 0)
                    {
                        var segment = StringSlice.CreateBetween(s, openingTag.GetStart(), j - 1);
                        lexicalOpeningTags.Add(segment);
                        break;
                    }

                    if (!c && closingTagsCount == 0)
                    {
                        break;
                    }

                    throw new InvalidOperationException(StringTable.Lookup(678672488));
                }

                ++closingTagsCount;
            }
        }

        if (lexicalOpeningTags.Count == 0)
        {
            writer.Write(s);
            return 0;
        }

        var currentIndex = 0;
        for (var i = 0; i < lexicalOpeningTags.Count; ++i)
        {
            var oldOpenningTag = lexicalOpeningTags[i];

            // Write the text between the last index and the new opening index.
            if (oldOpenningTag.GetStart() > 0 && currentIndex < oldOpenningTag.GetStart())
            {
                writer.Write(TextFlow.Substring(s, currentIndex, oldOpenningTag.GetStart(), true, false, true));
            }

            var node = new InteractiveElement();
            node.Target(oldOpenningTag.Substring());
            node.Kind(StyleKeyword.KeywordOne);
            node.AddText(oldOpenningTag.Substring());
            var options = new RenderOptions();
            var settings = new RenderSettings();
            settings.SetPageFilter(style);
            options.SetLayout(settings);

            // Write the node text.
            node.Format(options, writer);

            // Save the last index
            currentIndex = oldOpenningTag.GetEnd() + 1;
        }

        // Write the tail.
        if (currentIndex < s.Length)
        {
            writer.Write(s.Substring(currentIndex));
        }

        return lexicalOpeningTags.Count;
    }

    private static bool IsFormulaChar(char c)
    {
        return StringTable.Lookup(678674365).IndexOf(c) >= 0;
    }
}
