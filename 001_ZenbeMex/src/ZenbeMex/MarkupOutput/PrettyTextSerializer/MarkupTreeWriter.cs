/*
 * Serializes a node tree to encoded bytes. Write creates a wJ writer over a memory stream, and
 * WriteNode recurses through the tree: text nodes go to WriteText, while other nodes are opened
 * with vJ1RIb, given their attributes and children, and closed with vJ1RIi. Attributes come out in
 * sorted name order, followed by at most one list-value attribute and then the prefixed entries
 * from node.Aa(). Text is escaped and then written verbatim, reindented with tabs, or collapsed,
 * depending on its parent and on the writer's formatting flag.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace ZenbeMex.MarkupOutput.PrettyTextSerializer
{
    /// <summary>
    /// Writes a tree of markup nodes as text.
    /// </summary>
    class MarkupTreeWriter
    {
        /// <summary>
        /// Writes a node and its descendants.
        /// </summary>
        /// <param name="node">Root node.</param>
        /// <param name="encoding">Output encoding.</param>
        /// <param name="prettyPrint">Passed to the underlying writer.</param>
        /// <returns>Encoded markup.</returns>
        internal static byte[] Write(E6a node, System.Text.Encoding encoding, bool prettyPrint)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var writer = new wJ(stream, encoding, prettyPrint);
                MarkupTreeWriter.WriteNode(node, writer);
                // writer.q() is called after the whole tree has been written and before the
                // stream's bytes are copied out.
                writer.q();
                return stream.ToArray();
            }
        }

        private static void WriteNode(E6a node, wJ writer)
        {
            if (node.I())
            {
                WriteText(node, writer);
                return;
            }

            writer.vJ1RIb(node.xOa1RIj());
            WriteAttributes(node, writer);

            // The writer's formatting flag is saved here so that it can be restored after this
            // element's children.
            var wasFormatted = writer.h();

            // For this one element name, formatting is switched off while its children are
            // written. WriteText reads writer.h(), so its descendants' text is collapsed rather
            // than reindented.
            if (node.xOa1RIj() == iEb.i(-613125158))
                writer.j(false);

            // The recursion depth equals the tree depth, so a very deep tree can exhaust the call
            // stack.
            foreach (E6a child in node.T())
                MarkupTreeWriter.WriteNode(child, writer);

            if (node.xOa1RIj() == iEb.i(-613125158))
                writer.j(wasFormatted);

            writer.vJ1RIi();
        }

        private static void WriteAttributes(E6a node, wJ writer)
        {
            // The names are copied and sorted so that attribute order does not depend on the
            // node's order; List.Sort with no comparer uses the culture-sensitive default string
            // comparer.
            var names = new List<string>(node.xa());
            names.Sort();

            foreach (string name in names)
            {
                // The list value is written separately.
                if (name == iEb.i(-612898203))
                    continue;

                D6a attribute = node.W(name);
                if (attribute != null)
                {
                    // For one element name and one attribute name, if the attribute's value is a
                    // key in node.Ca(), the mapped bytes replace the value: a string is formatted
                    // from the image type detected in the data and the data's Base64 text.
                    if (node.Ca() != null && node.xOa1RIj() == iEb.i(-612922738) && (name == iEb.i(-612898544)) && node.Ca().ContainsKey(attribute.d()))
                    {
                        byte[] data = node.Ca()[attribute.d()];
                        Sj imageType = Po.d(data);
                        string value = string.Format(iEb.i(-612903262), Sf.h(imageType), Convert.ToBase64String(data));

                        writer.vJ1RIn(attribute.c(), value);
                    }
                    else
                    {
                        writer.vJ1RIn(attribute.c(), attribute.d());
                    }
                }
            }

            WriteListValue(node, writer);
            WritePrefixedAttributes(node, writer);
        }

        /// <summary>
        /// Writes the list value attribute.
        /// </summary>
        private static void WriteListValue(E6a node, wJ writer)
        {
            gJa values = null;

            // Because && binds tighter than ||, da() is considered when the node has the list
            // attribute, or when J() is true and K() is false, and it is used only if it is
            // nonempty.
            if (node.U(iEb.i(-612898203)) || node.J() && !node.K())
            {
                if (node.da().e() > 0)
                {
                    values = node.da();
                }
            }

            // The fallback to ea() applies only when the node lacks the list attribute, so a
            // present list attribute with an empty da() writes nothing.
            if (values == null && !node.U(iEb.i(-612898203)) && node.ea().e() > 0)
            {
                values = node.ea();
            }

            // The value is written under the same name that WriteAttributes skipped, so it appears
            // exactly once.
            if (values != null)
                writer.vJ1RIn(iEb.i(-612898203), values.u());
        }

        private static void WritePrefixedAttributes(E6a node, wJ writer)
        {
            if (node.Aa() == null) return;

            var keys = new List<string>(node.Aa().Keys);
            keys.Sort();

            foreach (string key in keys)
            {
                // Null or empty keys are skipped, so no attribute whose name is only the prefix is
                // ever written.
                if (string.IsNullOrEmpty(key))
                    continue;

                string name = iEb.i(-613140249) + key;
                string value = node.Aa()[key];

                // When J() is false, entries with this particular value are left out.
                if (!node.J() && value == iEb.i(-613124429)) 
                    continue;

                writer.vJ1RIn(name, value);
            }
        }

        private static void WriteText(E6a node, wJ writer)
        {
            string text = EscapeText(node.C());

            // node.I() is always true here because WriteNode only calls WriteText for such nodes.
            // Text under either of the two parent names is written verbatim, like nodes accepted
            // by Y6a.l.
            bool isInSpecialParent = node.I() && node.Y() != null && (node.Y().xOa1RIj() == iEb.i(-613125158) || node.Y().xOa1RIj() == iEb.i(-613125127));

            if (Y6a.l(node) || isInSpecialParent)
            {
                writer.vJ1RIe(text);
                return;
            }

            // Formatted output turns leading spaces into tabs, while unformatted output collapses
            // the whitespace.
            text = writer.h() ? ConvertIndentToTabs(text) : CollapseWhitespace(text);

            bool containsMarker = text.Contains(iEb.i(-612975658));

            writer.vJ1RIk(text, containsMarker);
        }

        /// <summary>
        /// Each line's leading spaces become one tab per four spaces plus the rest as spaces; for
        /// example 10 spaces give two tabs and two spaces. The last line, having no newline, is
        /// indented the same way.
        /// </summary>
        private static string ConvertIndentToTabs(string text)
        {
            int length = text.Length;
            var result = new StringBuilder(length);

            // Use to store a group of characters to see if they are spaces.
            var line = new StringBuilder(length);
            int spaceCount = 0;
            bool atLineStart = true;
            // Trim first drops the first line's indent and any trailing whitespace; for example, "
            // a\n    b" becomes "a\n\tb".
            text = text.Trim();
            for (int index = 0; index < text.Length; index++)
            {
                char ch = text[index];
                // Only spaces count as indent: a tab at the start of a line ends the indent and is
                // kept as text.
                if (atLineStart && ch == ' ')
                    spaceCount++;
                else
                {
                    atLineStart = false;
                    line.Append(ch);
                    if (ch == '\n')
                    {
                        if (line.Length > 0)
                        {
                            int tabCount = spaceCount / 4;
                            if (tabCount > 0)
                                result.Append('\t', tabCount);
                            int remainingSpaces = spaceCount % 4;
                            if (remainingSpaces > 0)
                                result.Append(' ', remainingSpaces);
                            result.Append(line);
                        }
                        spaceCount = 0;
                        atLineStart = true;
                        line.Length = 0;
                    }
                }
            }
            if (line.Length > 0)
                result.Append('\t', spaceCount / 4).Append(' ', spaceCount % 4).Append(line);
            return result.ToString();
        }

        private static string CollapseWhitespace(string text)
        {
            var result = new StringBuilder(text.Length);
            // Spaces are only counted here and become a single space when a later non-space
            // character arrives, so trailing spaces are dropped. CR, LF and tab are removed
            // outright, so "  a \t b  " gives "a b" and "a\nb" gives "ab".
            uint pendingSpaces = 0;
            bool atStart = true;
            foreach (char ch in text)
            {
                if (ch == '\r' || ch == '\n' || ch == '\t')
                    continue;
                if (atStart && ch == ' ')
                    continue;
                if (ch == ' ')
                {
                    pendingSpaces++;
                    continue;
                }
                if (pendingSpaces > 0u)
                    result.Append(' ');
                result.Append(ch);
                pendingSpaces = 0;
                atStart = false;
            }
            return result.ToString();
        }

        private static string EscapeText(string text)
        {
            var result = new StringBuilder(text.Length);

            foreach (char ch in text)
            {
                // Each of the five characters >, <, &, ' and " is replaced by a string from iEb.i,
                // and every other character is copied unchanged.
                switch (ch)
                {
                    case '>':
                        result.Append(iEb.i(-612920943));
                        break;
                    case '<':
                        result.Append(iEb.i(-612920924));
                        break;
                    case '&':
                        result.Append(iEb.i(-612920920));
                        break;
                    case '\'':
                        result.Append(iEb.i(-612553687));
                        break;
                    case '"':
                        result.Append(iEb.i(-612490180));
                        break;

                    default:
                        result.Append(ch);
                        break;
                }
            }

            return result.ToString();
        }
    }
}
