/*
 * Repairs an HTML token list so that start and end tags nest properly. A single pass escapes "&"
 * in text and tracks open start tags on a stack. Each end tag is matched to the nearest open tag
 * with the same name. Edits are collected during the pass and applied only afterwards, so the list
 * is not changed while it is being enumerated. The applied edits are: closing tags inserted for
 * skipped tags, end tags that match nothing removed, and closing tags appended for anything still
 * open.
 */
using System;
using System.Collections.Generic;

internal static partial class StructureNormalizer
{
    internal static void Normalize(TokenList inputStructure)
    {
        if (inputStructure == null)
        {
            throw new ArgumentNullException("inputStructure");
        }

        // The stack holds only non-self-closing start tags that are still unclosed, with the
        // innermost tag on top.
        Stack<StartTag> openTags = new Stack<StartTag>();
        List<HtmlEndTag> unmatchedEndTags = new List<HtmlEndTag>();
        List<StartTag> skippedTags = new List<StartTag>();
        // Each entry pairs a matched end tag with the names of tags that were still open inside
        // it. Those names need closing tags inserted just before that end tag.
        List<KeyValuePair<HtmlEndTag, List<string>>> missingEndTags = new List<KeyValuePair<HtmlEndTag, List<string>>>();

        foreach (SelectorNode node in inputStructure)
        {
            TextIdentifier text = node as TextIdentifier;
            // Every "&" in text is replaced, including one that already begins an entity.
            if (text != null && text.GetText().Contains("&"))
            {
                text.SetText(text.GetText().Replace("&", "&amp;"));
            }

            StartTag startTag = node as StartTag;
            HtmlEndTag endTag = node as HtmlEndTag;
            if (startTag != null)
            {
                // Self-closing tags never need an end tag, so they are not tracked.
                if (!startTag.IsSelfClosing())
                {
                    openTags.Push(startTag);
                }
            }
            else if (endTag != null)
            {
                // An end tag that arrives with nothing open is marked for removal.
                if (openTags.Count == 0)
                {
                    unmatchedEndTags.Add(endTag);
                }
                else if (string.Equals(openTags.Peek().Name(), endTag.Name(), StringComparison.OrdinalIgnoreCase))
                {
                    if (!openTags.Peek().IsSelfClosing())
                    {
                        StartTag matched = openTags.Pop();
                        endTag.TryMatchEndTag(matched.Name());
                    }
                    else
                    {
                        unmatchedEndTags.Add(endTag);
                    }
                }
                else
                {
                    // Pops down the stack to find a same-named open tag. Everything popped on the
                    // way is left unclosed by this end tag. Example: with <a><b><c> open, </a>
                    // pops c and b as skipped and then matches a. The skipped names come out as
                    // [c, b], which later yields </c></b></a>.
                    skippedTags.Clear();
                    bool found = false;
                    while (openTags.Count > 0)
                    {
                        StartTag candidate = openTags.Pop();
                        if (candidate.Name().Equals(endTag.Name(), StringComparison.OrdinalIgnoreCase))
                        {
                            endTag.TryMatchEndTag(candidate.Name());
                            found = true;
                            // The tag-name converter delegate is created once and cached in a
                            // static field for later calls.
                            List<string> skippedNames = skippedTags.ConvertAll<string>(ConverterCache.CachedConverter ?? (ConverterCache.CachedConverter = new Converter<StartTag, string>(ConverterCache.Instance.GetTagName)));
                            missingEndTags.Add(new KeyValuePair<HtmlEndTag, List<string>>(endTag, skippedNames));
                            break;
                        }
                        skippedTags.Add(candidate);
                    }
                    if (!found)
                    {
                        // If no open tag matched, the skipped tags are pushed back in reverse.
                        // This restores the original stack order, and the stray end tag is marked
                        // for removal.
                        for (int i = skippedTags.Count - 1; i >= 0; i--)
                        {
                            openTags.Push(skippedTags[i]);
                        }
                        unmatchedEndTags.Add(endTag);
                    }
                }
            }
        }

        // Inserting each name before the same end tag keeps innermost-first order. The first
        // inserted closing ends up furthest from the end tag.
        foreach (KeyValuePair<HtmlEndTag, List<string>> pair in missingEndTags)
        {
            foreach (string name in pair.Value)
            {
                HtmlEndTag closing = new HtmlEndTag(null, null, name, false);
                inputStructure.InsertBefore(closing, pair.Key);
            }
        }

        foreach (HtmlEndTag unmatched in unmatchedEndTags)
        {
            inputStructure.Remove(unmatched);
        }

        // Tags still open at the end are closed by appending, innermost first, because the stack
        // pops its top first.
        while (openTags.Count > 0)
        {
            StartTag open = openTags.Pop();
            HtmlEndTag closing = new HtmlEndTag(null, inputStructure.Last(), open.Name(), false);
            inputStructure.Append(closing);
        }
    }

    [Serializable]
    private sealed partial class ConverterCache
    {
        /// <summary>
        /// Filled lazily on first use inside Normalize, then reused by every later call.
        /// </summary>
        public static Converter<StartTag, string> CachedConverter;
        public static readonly ConverterCache Instance = new ConverterCache();
    }
}
