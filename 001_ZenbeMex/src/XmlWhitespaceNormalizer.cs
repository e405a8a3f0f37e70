/*
 * Normalizes whitespace in a markup fragment by wrapping it in a root element, parsing it and
 * pruning whitespace nodes. SmartProcessNodes walks the tree in document order and fills the dead
 * list with text nodes, whitespace nodes (including those split off the edges of text) and certain
 * block elements. RemoveExtraWhitespaces then drops whitespace at both ends of that list, and each
 * whitespace entry that directly follows another. dead is shared instance state, rebuilt on each
 * NormalizeCore call.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// A helper class to normalize whitespace in markup.
/// </summary>
internal sealed class XmlWhitespaceNormalizer
{
    /// <summary>
    /// An ordered sequence of text, whitespace and block-element nodes; only its whitespace entries
    /// are ever removed from the document.
    /// </summary>
    private List<XmlNode> dead;

    private XmlWhitespaceNormalizer()
    {
    }

    /// <summary>
    /// Removes all unnecessary whitespace from the given markup.
    /// </summary>
    public static string Normalize(string d)
    {
        // Empty input skips parsing and returns only the wrapper.
        if (d.Length == 0)
            return WrapMarkup(d);

        XmlWhitespaceNormalizer m = new XmlWhitespaceNormalizer();
        return m.NormalizeCore(d);
    }

    private string NormalizeCore(string d)
    {
        dead = new List<XmlNode>();

        // Parse the wrapped markup.
        XmlDocument doc = StringUnescaper.cuvk(WrapMarkup(d), true);

        // Only the children of the wrapper's first node are walked.
        SmartProcessNodes(doc.FirstChild.ChildNodes);
        RemoveExtraWhitespaces();

        return StringUnescaper.cuvk(doc);
    }

    private void RemoveExtraWhitespaces()
    {
        RemoveWhitespacesAtFront();
        RemoveWhitespacesAtBack();

        // Removed nodes stay in the list, so a run of three whitespace entries keeps only the
        // first: the second and the third each follow a whitespace entry.
        for (int i = 1; i < dead.Count; i++)
        {
            XmlNode ws = dead[i];
            XmlNode prevWs = dead[i - 1];

            if (StringUnescaper.cuvk(ws, XmlNodeType.Whitespace) && StringUnescaper.cuvk(prevWs, XmlNodeType.Whitespace))
                ws.ParentNode.RemoveChild(ws);
        }
    }

    private void SmartProcessNodes(XmlNodeList nodeList)
    {
        for (int i = 0; i < nodeList.Count; i++)
        {
            XmlNode node = nodeList[i];
            if (StringUnescaper.cuvk(node, XmlNodeType.Text))
            {
                // When the text starts with the looked-up string, its leading spaces move into a
                // separate whitespace node. ChildNodes is live, so inserting before the text
                // shifts it to i + 1, and i++ keeps the loop on it.
                if (node.InnerText.StartsWith(StringTable2.Lookup(-2076895500), StringComparison.Ordinal))
                {
                    XmlWhitespace ws = node.OwnerDocument.CreateWhitespace(StringTable2.Lookup(-2076895500));
                    node.InnerText = node.InnerText.TrimStart(' ');
                    node.ParentNode.InsertBefore(ws, node);
                    i++;

                    dead.Add(ws);
                }

                dead.Add(node);

                // The trailing side works the same way; here i++ skips the whitespace node
                // inserted after the text.
                if (node.InnerText.EndsWith(StringTable2.Lookup(-2076895500), StringComparison.Ordinal))
                {
                    XmlWhitespace ws = node.OwnerDocument.CreateWhitespace(StringTable2.Lookup(-2076895500));
                    node.InnerText = node.InnerText.TrimEnd(' ');
                    node.ParentNode.InsertAfter(ws, node);
                    i++;

                    dead.Add(ws);
                }
            }

            if (StringUnescaper.cuvk(node, XmlNodeType.Element))
            {
                // These elements enter the list as non-whitespace entries, so trimming stops at
                // them and whitespace on either side of one is not merged.
                if (IsCSSBlockStart(node.Name))
                    dead.Add(node);

                if (node.HasChildNodes)
                {
                    // The children of elements whose names start with one of four looked-up
                    // prefixes are left untouched.
                    if (doesElementSupportsWhitespaceRemoval(node.Name))
                        SmartProcessNodes(node.ChildNodes);
                }
            }

            if (StringUnescaper.cuvk(node, XmlNodeType.Whitespace))
                dead.Add(node);
        }
    }

    private void RemoveWhitespacesAtFront()
    {
        RemoveWhitespaces(true);
    }

    private void RemoveWhitespacesAtBack()
    {
        RemoveWhitespaces(false);
    }

    private void RemoveWhitespaces(bool rev)
    {
        // From the front, the index stays 0 because RemoveAt shifts the rest down; from the back,
        // it steps down with the shrinking list. Either way, trimming stops at the first
        // non-whitespace entry.
        int index = rev ? 0 : dead.Count - 1;
        while (dead.Count > 0 && StringUnescaper.cuvk(dead[index], XmlNodeType.Whitespace))
        {
            dead[index].ParentNode.RemoveChild(dead[index]);

            dead.RemoveAt(index);
            if (!rev)
                index--;
        }
    }

    private static string WrapMarkup(string d)
    {
        // Line breaks and tabs become spaces before the regex replacement, which runs only when
        // the looked-up string occurs.
        d = d.Replace('\r', ' ');
        d = d.Replace('\n', ' ');
        d = d.Replace('\t', ' ');

        if (d.Contains(StringTable2.Lookup(-2076895500)))
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(StringTable2.Lookup(-2076585423), System.Text.RegularExpressions.RegexOptions.Compiled);
            d = regex.Replace(d, StringTable2.Lookup(-2076895500));
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder(StringTable2.Lookup(-2076585427));
        sb.Append(StringTable2.Lookup(-2076585381));
        sb.Append(StringTable2.Lookup(-2076585320));
        sb.Append(StringTable2.Lookup(-2076585262)).Append(StringTable2.Lookup(-2076717268)).Append(StringTable2.Lookup(-2076259278));
        sb.Append(StringTable2.Lookup(-2076585274));

        // The '>' closes the opening markup built from the pieces above; the content and the
        // closing piece follow it.
        sb.Append('>');
        sb.Append(d);

        sb.Append(StringTable2.Lookup(-2076251926));
        return sb.ToString();
    }

    private static bool doesElementSupportsWhitespaceRemoval(string name)
    {
        return !name.StartsWith(StringTable2.Lookup(-2076298919), StringComparison.Ordinal) &&
               !name.StartsWith(StringTable2.Lookup(-2076302905), StringComparison.Ordinal) &&
               !name.StartsWith(StringTable2.Lookup(-2076875196), StringComparison.Ordinal) &&
               !name.StartsWith(StringTable2.Lookup(-2076584654), StringComparison.Ordinal);
    }

    private static bool IsCSSBlockStart(string name)
    {
        return name == StringTable2.Lookup(-2076584614) ||
               name == StringTable2.Lookup(-2076584628) ||
               name == StringTable2.Lookup(-2076584577);
    }
}
