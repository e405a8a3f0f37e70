/*
 * Walks an HTML element tree and collapses runs of consecutive sibling elements into the first
 * element of each run, which then holds their joined text. A run is made of elements whose tag
 * name equals a StringTable entry, that have no child or a single text child, and that share the
 * same attribute set. Children that break a run are recursed into, so nested elements are
 * processed too.
 */
using System.Text;

namespace ZenbeMex
{
    /// <summary>
    /// Joins neighbouring text-only span elements that carry the same attributes into a single span.
    /// </summary>
    internal static class SpanMerger
    {
        internal static void MergeAdjacentSpans(HtmlElement element)
        {
            HtmlElement current;
            int index;
            HtmlElement mergeTarget = null;
            StringBuilder mergedText;
            string text;
            string targetKey = string.Empty;

            mergedText = new StringBuilder();
            index = 0;
            // The loop runs one step past the last child with current null, which flushes a run
            // that ends the list.
            while (index <= element.GetChildNodes().GetCount())
            {
                current = null;
                if (index < element.GetChildNodes().GetCount())
                    current = element.GetChildNodes()[index] as HtmlElement;
                index++;

                if (current != null && current.GetTagName() == StringTable.Get(-612903363) && current.GetChildNodes().GetCount() <= 1)
                {
                    text = string.Empty;
                    if (current.GetChildNodes().GetCount() == 1)
                    {
                        HtmlText textNode = current.GetChildNodes()[0] as HtmlText;
                        text = textNode != null ? textNode.GetText() : null;
                    }

                    string key = GetAttributeKey(current);
                    if (text != null)
                    {
                        // A new run starts: the previous target receives its accumulated text and
                        // the buffer resets. Example: children A "ab", B "cd" and C "e", where A
                        // and B have equal keys and C a different one. A ends with "abcd", B is
                        // removed, and C keeps "e".
                        if (mergeTarget == null || key != targetKey)
                        {
                            ReplaceText(mergeTarget, mergedText.ToString());
                            mergeTarget = current;
                            targetKey = key;
                            mergedText.Length = 0;
                        }
                        else
                        {
                            // Removing shifts later children down, so index is stepped back to
                            // visit the child now in this slot.
                            current.GetParentElement().GetChildNodes().Remove(current);
                            index--;
                        }

                        mergedText.Append(text);
                        continue;
                    }
                }

                ReplaceText(mergeTarget, mergedText.ToString());
                mergeTarget = null;
                if (current != null)
                    MergeAdjacentSpans(current);
            }
        }

        /// <summary>
        /// The target has at most one child, so removing the first and adding a new text node
        /// replaces its content.
        /// </summary>
        private static void ReplaceText(HtmlElement element, string text)
        {
            if (element == null)
                return;

            if (element.GetChildNodes().GetCount() > 0)
                element.GetChildNodes().Remove(element.GetChildNodes()[0]);

            element.GetChildNodes().Add(new HtmlText(text));
        }

        /// <summary>
        /// Sorting attributes by name makes the key independent of attribute order; each name and
        /// value are joined with StringTable separators.
        /// </summary>
        private static string GetAttributeKey(HtmlElement element)
        {
            if (element.GetAttributes().GetCount() == 0)
                return string.Empty;

            StringBuilder builder;
            int index;
            SortedStringMap<string> attributes = new SortedStringMap<string>();
            foreach (HtmlAttribute attribute in element.GetAttributes())
                attributes.Add(attribute.GetName(), attribute.GetValue());

            builder = new StringBuilder();
            for (index = 0; index < attributes.Count; index++)
            {
                builder.Append(attributes.GetKeyAt(index));
                builder.Append(StringTable.Get(-612490026));
                builder.Append(attributes.GetValueAt(index));
                builder.Append(StringTable.Get(-612414507));
            }

            return builder.ToString();
        }
    }
}
