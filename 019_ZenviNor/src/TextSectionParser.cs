/*
 * Parses parameter text into a tree of NamedNode4 items, each classed as List, Typed, Reference or
 * Value. SplitTopLevelItems takes the span between the first list opener and the last list closer,
 * and SplitParameters splits it on commas and rejoins tokens that belong to an unclosed list or an
 * odd-quoted string. SplitTopLevelItems then rejoins further parts whose bracket counts don't
 * match the expected depth, classifies each item with GetAttributeKind, and recurses into lists.
 * Finally it may wrap a run of equal-sized lists into one List node. The other public helpers pull
 * numbers or segments out of single tokens.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal static class TextSectionParser
{
    public static int ParseNumberAfterFirstChar(string text)
    {
        // A lone character parses as 0. Empty text throws from Substring, and a non-numeric
        // remainder throws from Convert.ToInt32.
        if (text.Length == 1)
        {
            return 0;
        }

        return Convert.ToInt32(text.Substring(1));
    }

    public static int ParseNumberBeforeEquals(string text)
    {
        // Only the text before the first '=' is used; after trimming, its first character is
        // dropped. For example, "a12 = b" gives "a12" and then 12.
        return Convert.ToInt32(text.Split('=')[0].Trim().Substring(1));
    }

    public static string ExtractTrimmedSegment(string text)
    {
        // The +1 steps past one character of the start marker. A missing start marker gives -1 +
        // 1, which is 0.
        int start = text.IndexOf(ResourceStrings2.GetString(-923302744), StringComparison.Ordinal) + 1;
        int end = text.IndexOf(ResourceStrings2.GetString(-923333573), StringComparison.Ordinal);
        // Resetting start covers an opener that comes before the start marker. The text must
        // contain the opener, or end stays -1 and Substring throws.
        if (start > end)
        {
            start = 0;
        }

        return text.Substring(start, end - start).Trim();
    }

    public static List<NamedNode4> SplitTopLevelItems(string text)
    {
        int expectedDepth;
        bool regroup = false;
        int regroupStart = -1;
        // The content starts one character after the first list opener and ends at the last list
        // closer, so nested brackets stay inside the span.
        int start = text.IndexOf(ResourceStrings2.GetString(-923333573), StringComparison.Ordinal) + 1;
        int end = text.LastIndexOf(ResourceStrings2.GetString(-923333629), StringComparison.Ordinal);
        List<NamedNode4> result = new List<NamedNode4>();

        // When no closer is found, the whole text becomes a single node classified on its own.
        if (start < 0 || end < 0)
        {
            result.Add(new NamedNode4(text, GetAttributeKind(text)));
            return result;
        }

        List<string> parts = SplitParameters(text, start, end);
        if (parts.Count == 1)
        {
            // An empty parameter list gives an empty result, not one empty node.
            if (parts[0] == string.Empty)
            {
                return result;
            }
        }

        string pending = string.Empty;
        bool collecting = false;

        foreach (string part in parts)
        {
            expectedDepth = 1;
            string item = part.Trim();
            // A typed item that wraps a list, with the typed prefix before its last opener, is
            // expected to carry one more bracket level. That raises expectedDepth to 2.
            if (item.Contains(ResourceStrings2.GetString(-923465434)))
            {
                if (item.Contains(ResourceStrings2.GetString(-923333573))
                    && item.Contains(ResourceStrings2.GetString(-923333629))
                    && item.IndexOf(ResourceStrings2.GetString(-923465434), StringComparison.Ordinal) < item.LastIndexOf(ResourceStrings2.GetString(-923333573), StringComparison.Ordinal))
                {
                    expectedDepth = 2;
                }
            }

            // Splitting on the apostrophe gives one more piece than there are apostrophes, so
            // "'a'" counts 2.
            int quoteCount = item.Split('\'').Length - 1;
            int opened;
            int closed;
            CountBrackets(item, out opened, out closed);

            // && binds tighter than ||, so an item with exactly two apostrophes counts as complete
            // whatever its bracket counts.
            if (opened == expectedDepth && closed == expectedDepth && quoteCount != 1 || quoteCount == 2)
            {
                AttributeKind kind = GetAttributeKind(item);
                List<NamedNode4> children = null;
                if (kind == AttributeKind.List)
                {
                    children = SplitTopLevelItems(item);
                }

                result.Add(new NamedNode4(item, kind, children));
            }
            else
            {
                if (!collecting)
                {
                    // An item that opens the expected depth, or has a single apostrophe, starts a
                    // pending run that later parts are appended to.
                    if (opened == expectedDepth || quoteCount == 1)
                    {
                        collecting = true;
                        pending += item;
                        continue;
                    }
                }

                if (collecting)
                {
                    // The run ends at the first part that closes the expected depth or has a
                    // single apostrophe.
                    if (closed == expectedDepth || quoteCount == 1)
                    {
                        pending = pending + ResourceStrings2.GetString(-923330500) + item;
                        collecting = false;
                        int openCount = pending.Split(new string[] { ResourceStrings2.GetString(-923333573) }, StringSplitOptions.None).Length - 1;
                        int closeCount = pending.Split(new string[] { ResourceStrings2.GetString(-923333629) }, StringSplitOptions.None).Length - 1;
                        // Unbalanced runs mark the result for regrouping. regroupStart records the
                        // index where the first such node lands, and alternate markers are folded
                        // into the main ones before the counts are reused.
                        if (openCount != closeCount)
                        {
                            regroup = true;
                            if (regroupStart == -1)
                            {
                                regroupStart = result.Count;
                            }

                            pending = pending
                                .Replace(ResourceStrings2.GetString(-923465428), ResourceStrings2.GetString(-923333573))
                                .Replace(ResourceStrings2.GetString(-923325145), ResourceStrings2.GetString(-923333629));
                        }

                        AttributeKind pendingKind = GetAttributeKind(pending);
                        // Pending runs are always split recursively, whatever kind they end up
                        // with.
                        List<NamedNode4> pendingChildren = SplitTopLevelItems(pending);
                        result.Add(new NamedNode4(pending, pendingKind, pendingChildren));
                        pending = string.Empty;
                        continue;
                    }
                }

                // Parts in the middle of a run are only appended. A part outside any run becomes
                // its own node.
                if (collecting)
                {
                    pending = pending + ResourceStrings2.GetString(-923330500) + item;
                }
                else
                {
                    AttributeKind kind = GetAttributeKind(item);
                    if (kind == AttributeKind.List)
                    {
                        List<NamedNode4> children = SplitTopLevelItems(item);
                        result.Add(new NamedNode4(item, kind, children));
                    }
                    else
                    {
                        result.Add(new NamedNode4(item, kind));
                    }
                }
            }
        }

        if (regroup)
        {
            List<NamedNode4> group = new List<NamedNode4>();
            // Every adjacent pair from regroupStart onward must be a List with the same child
            // count. For example, [A, L1(3), L2(3), L3(3)] with regroupStart 1 becomes [A,
            // List{L1, L2, L3}].
            for (int i = regroupStart; i < result.Count - 1; i++)
            {
                if (result[i].GetDataType() != AttributeKind.List
                    || result[i + 1].GetDataType() != AttributeKind.List
                    || result[i].GetChildren().Count != result[i + 1].GetChildren().Count)
                {
                    regroup = false;
                    break;
                }

                group.Add(result[i]);
            }

            // The last node is added only when the scan finished without a mismatch, because the
            // loop stops one short of the end.
            if (regroup)
            {
                group.Add(result[result.Count - 1]);
            }

            List<NamedNode4> regrouped = new List<NamedNode4>();
            CopyRange(result, regrouped, 0, regroupStart);
            // The wrapping node reuses the whole input text as its own text.
            regrouped.Add(new NamedNode4(text, AttributeKind.List, group));
            CopyRange(result, regrouped, regroupStart + group.Count, result.Count);
            return regrouped;
        }

        return result;
    }

    public static string StripBracketedSection(string text)
    {
        string result = text;
        if (result.Contains(ResourceStrings2.GetString(-923465421)))
        {
            if (result.Contains(ResourceStrings2.GetString(-923465414)))
            {
                // Everything from the first start marker through two characters past the last end
                // marker is cut out. For example, a start at index 2 and an end at index 6 keep
                // [0,2) and everything from index 8 on.
                result = result.Substring(0, result.IndexOf(ResourceStrings2.GetString(-923465421), StringComparison.Ordinal))
                    + result.Substring(result.LastIndexOf(ResourceStrings2.GetString(-923465414), StringComparison.Ordinal) + 2);
            }
        }

        return result;
    }

    /// <summary>
    /// Copies source items in the half-open range [from, to).
    /// </summary>
    private static void CopyRange(List<NamedNode4> source, List<NamedNode4> target, int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            target.Add(source[i]);
        }
    }

    private static void CountBrackets(string text, out int opened, out int closed)
    {
        string normalized = text;
        if (!text.Contains(ResourceStrings2.GetString(-923465434)))
        {
            // Text without the typed prefix whose opener and closer counts differ is normalized by
            // mapping alternate markers to the main ones. Only then are the brackets counted.
            if (text.Split(ResourceStrings2.GetString(-923333573)[0]).Length != text.Split(ResourceStrings2.GetString(-923333629)[0]).Length)
            {
                normalized = text
                    .Replace(ResourceStrings2.GetString(-923465428), ResourceStrings2.GetString(-923333573))
                    .Replace(ResourceStrings2.GetString(-923325145), ResourceStrings2.GetString(-923333629));
            }
        }

        // Only the first character of each marker is counted. Splitting on a character yields one
        // more piece than it has occurrences.
        opened = normalized.Split(ResourceStrings2.GetString(-923333573)[0]).Length - 1;
        closed = normalized.Split(ResourceStrings2.GetString(-923333629)[0]).Length - 1;
    }

    private static List<string> SplitParameters(string text, int start, int end)
    {
        // Commas inside lists or quotes are split too, so tokens are rejoined below using the
        // joiner string.
        string[] tokens = text.Substring(start, end - start).Trim().Split(',');
        List<string> items = new List<string>();
        bool inList = false;
        bool inQuote = false;
        string pending = string.Empty;
        char openChar = ResourceStrings2.GetString(-923333573)[0];
        char closeChar = ResourceStrings2.GetString(-923333629)[0];

        for (int index = 0; index < tokens.Length; index++)
        {
            string token = tokens[index].Trim();
            if (inList)
            {
                pending = string.Concat(pending, ResourceStrings2.GetString(-923330500), token);
                // A list run closes only when a token ends with a closer and the whole run has as
                // many opener as closer characters. This lets nested lists span many tokens.
                if (token.EndsWith(ResourceStrings2.GetString(-923333629)) && CountChar(pending, openChar) == CountChar(pending, closeChar))
                {
                    items.Add(pending);
                    pending = string.Empty;
                    inList = false;
                }
            }
            else if (inQuote)
            {
                pending = string.Concat(pending, ResourceStrings2.GetString(-923330500), token);
                // A quoted run closes once its pattern matches reach an even count.
                if (Regex.Matches(pending, ResourceStrings2.GetString(-923333390)).Count % 2 == 0)
                {
                    items.Add(pending);
                    pending = string.Empty;
                    inQuote = false;
                }
            }
            else
            {
                // A list run starts at a token whose typed prefix follows any leading openers, or
                // at an opener token when the whole text starts with the given prefix. Tokens
                // already closed on their own stay single.
                if (token.Trim(openChar).StartsWith(ResourceStrings2.GetString(-923465434))
                    || text.StartsWith(ResourceStrings2.GetString(-923465471)) && token.Trim().StartsWith(ResourceStrings2.GetString(-923333573)))
                {
                    if (!token.EndsWith(ResourceStrings2.GetString(-923333629)) || CountChar(token, openChar) > CountChar(token, closeChar))
                    {
                        inList = true;
                        pending = token;
                        continue;
                    }
                }

                if (Regex.Matches(token, ResourceStrings2.GetString(-923333390)).Count % 2 == 1)
                {
                    inQuote = true;
                    pending = token;
                }
                else
                {
                    items.Add(token);
                }
            }
        }

        // A list still open when the tokens run out is added as it stands.
        if (inList)
        {
            items.Add(pending);
        }

        return items;
    }

    private static int CountChar(string text, char character)
    {
        int count = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == character)
            {
                count++;
            }
        }

        return count;
    }

    private static AttributeKind GetAttributeKind(string text)
    {
        text = text.Trim();
        // The list test comes first, so a bracketed text is a List even if it also matches a later
        // prefix. Text that starts with an opener but lacks a closing one falls through to the
        // other checks.
        if (text.StartsWith(ResourceStrings2.GetString(-923333573)))
        {
            if (text.EndsWith(ResourceStrings2.GetString(-923333629)))
            {
                return AttributeKind.List;
            }
        }

        if (text.StartsWith(ResourceStrings2.GetString(-923465434)))
        {
            return AttributeKind.Typed;
        }

        if (text.StartsWith(ResourceStrings2.GetString(-923331296)))
        {
            return AttributeKind.Reference;
        }

        return AttributeKind.Value;
    }
}
