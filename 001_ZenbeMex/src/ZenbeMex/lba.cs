/*
 * Imports content referenced by name into paragraphs, edits a list of referenced entries held by
 * the reader, and supplies paragraph defaults and list-label tab positions. Each entry point of
 * ParagraphReferenceImporter scans the reader's attributes for a name and looks it up through
 * sh.a. It returns silently if the name or entry is missing or of the wrong type. Every imported
 * node first receives a tab stop stamped with the content's author and date. Paragraph content
 * goes into the target or into shallow copies of it, while body content may merge its first
 * paragraph into an empty target.
 */
using System;

namespace ZenbeMex
{
    static class ParagraphReferenceImporter
    {
        /// <summary>
        /// Content nodes are walked in order, and each node's index decides whether it may join the
        /// target paragraph or must be placed after it.
        /// </summary>
        internal static void ImportReferencedContent(X0a reader, Paragraph paragraph)
        {
            string name = FindReferenceName(reader.nb());
            if (name == null)
            {
                return;
            }

            PZa entry = sh.a(reader.pc(), name);
            if (entry == null)
            {
                return;
            }

            i0a content = entry.h() as i0a;
            if (content == null || content.b() == null)
            {
                return;
            }

            // Read once, so every tab stop inserted for this content carries the same author and
            // date.
            NZa tabInfo = ((MZa)content).b();
            for (int index = 0; index < content.b().Count; index++)
            {
                CompositeNode node = content.b()[index];
                if (node is Paragraph)
                {
                    ImportParagraphNodes(paragraph, node, tabInfo, index);
                }

                if (node is Body)
                {
                    ImportBodyNodes(paragraph, node, tabInfo, index);
                }
            }
        }

        private static void ImportBodyNodes(Paragraph target, CompositeNode source, NZa tabInfo, int index)
        {
            // Each body child gets the tab stop on its own children first, and only then is the
            // child itself attached.
            foreach (CompositeNode child in source.GetChildNodes(NodeType.Any, false))
            {
                foreach (Node grandChild in child.GetChildNodes(NodeType.Any, false))
                {
                    ApplyTabStop(grandChild, tabInfo);
                }

                {
                    Paragraph childParagraph = child as Paragraph;
                    // Merging happens only for a paragraph from the first content node and only
                    // into a target with no children yet. The source's K() value is passed to
                    // target.L, and its inlines are appended to the target.
                    if (CanMergeIntoTarget(target, index, childParagraph))
                    {
                        target.L(childParagraph.K());
                        foreach (Inline inline in childParagraph.GetChildNodes(NodeType.Any, false))
                        {
                            target.AppendChild(inline);
                        }

                        continue;
                    }

                    // Anything not merged goes to the end of the target's parent, after the target
                    // paragraph.
                    target.ParentNode.AppendChild(child);
                }
            }
        }

        private static bool CanMergeIntoTarget(Paragraph target, int index, Paragraph source)
        {
            return source != null && !target.HasChildNodes && index == 0;
        }

        private static void ImportParagraphNodes(Paragraph target, CompositeNode source, NZa tabInfo, int index)
        {
            foreach (Node child in source.GetChildNodes(NodeType.Any, false))
            {
                // Nodes that are not iP get no tab stop and are skipped, so only nodes that accept
                // the tab stop are imported.
                if (ApplyTabStop(child, tabInfo))
                {
                    // From the first content node, a deep clone joins the target. From any later
                    // node, each child gets its own shallow copy of the target, appended to the
                    // target's parent.
                    if (index == 0)
                    {
                        target.AppendChild(child.Clone(true));
                    }
                    else
                    {
                        Paragraph copy = (Paragraph)target.Clone(false);
                        copy.AppendChild(child);
                        target.ParentNode.AppendChild(copy);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for non-iP nodes. Otherwise it adds a tab stop at Tab.TabPosition through
        /// v and returns true.
        /// </summary>
        private static bool ApplyTabStop(Node node, NZa tabInfo)
        {
            jbb tabStops = GetTabStops(node);
            if (tabStops == null)
            {
                return false;
            }

            Sab tabStop = new Sab(Tab.TabPosition, tabInfo.GetAuthor(), tabInfo.GetDate());
            tabStops.v(tabStop);
            return true;
        }

        internal static void AddReference(X0a reader)
        {
            string name = FindReferenceName(reader.nb());
            if (name == null)
            {
                return;
            }

            PZa entry = sh.a(reader.pc(), name);
            if (entry == null)
            {
                return;
            }

            y0a style = entry.h() as y0a;
            if (style == null)
            {
                return;
            }

            // Only y0a entries reach here; the list's p receives its current C() value together
            // with the entry.
            reader.qc().p(reader.qc().C(), entry);
            reader.Eb(true);
        }

        internal static void RemoveReference(X0a reader)
        {
            string name = FindReferenceName(reader.nb());
            if (name == null)
            {
                return;
            }

            PZa entry = sh.a(reader.pc(), name);
            if (entry == null)
            {
                return;
            }

            y0a style = entry.h() as y0a;
            if (style == null)
            {
                return;
            }

            // Only the first item whose d() equals the name is removed, and Eb(true) is set
            // whether or not a match was found.
            for (int index = 0; index < reader.qc().C(); index++)
            {
                if (reader.qc()[index].d() == name)
                {
                    reader.qc().t(index);
                    reader.Eb(true);
                    return;
                }
            }

            reader.Eb(true);
        }

        /// <summary>
        /// Advances with r() and returns B() of the first attribute whose z() equals
        /// iEb.i(-612396443). Returns null once the attributes run out.
        /// </summary>
        private static string FindReferenceName(V0a attributes)
        {
            while (attributes.r())
            {
                if (attributes.z() == ZenbeMex.iEb.i(-612396443))
                {
                    return attributes.B();
                }
            }

            return null;
        }

        private static jbb GetTabStops(ZenbeMex.Node node)
        {
            var value = node as iP;
            if (value is not null)
            {
                return value.iP1RId();
            }

            return null;
        }
    }

    /// <summary>
    /// Fixed defaults stored by slot number through j51RId; slot 11 and slots 15 to 19 are not set
    /// here.
    /// </summary>
    internal sealed class DefaultParagraphProperties : k5
    {
        DefaultParagraphProperties()
        {
            j51RId(0, 0);
            j51RId(1, ZenbeMex.ParagraphAlignment.Left);
            j51RId(2, 914400);
            j51RId(3, true);
            j51RId(4, Iaa.d);
            j51RId(5, false);
            j51RId(6, 0);
            j51RId(7, false);
            j51RId(8, 0);
            j51RId(9, 0);
            j51RId(10, false);
            j51RId(12, new Saa());
            j51RId(13, new Taa());
            j51RId(14, new Taa());
            j51RId(20, null);
        }

        /// <summary>
        /// Created once by the static initializer, so every GetInstance call returns this same
        /// shared object.
        /// </summary>
        static readonly DefaultParagraphProperties instance = new();
        internal static DefaultParagraphProperties GetInstance()
        {
            return instance;
        }
    }
    static class ListLabelTabStop
    {
        internal static TabStop GetTabStop(Paragraph paragraph)
        {
            if (!paragraph.IsListItem)
            {
                return null;
            }

            Lists.ListLevel level = paragraph.Ia();
            // A level whose ca() is false yields no tab stop.
            if (!level.ca())
            {
                return null;
            }

            // For example, a LeftIndent of 36 with a FirstLineIndent of -18 gives a labelStart of
            // 18.
            double labelStart = paragraph.ParagraphFormat.LeftIndent + paragraph.ParagraphFormat.FirstLineIndent;
            double labelWidth = 0.0;
            double position;
            if (level.F() != 0 || level.E() != 0)
            {
                if (level.E() != 0)
                {
                    labelWidth = GetLabelWidth(paragraph);
                }

                // The tab lies past the label start by whichever is larger, the converted F()
                // value or the measured label width. The label width is computed only when E() is
                // nonzero.
                position = labelStart + Math.Max(Ag.Ga(level.F()), labelWidth);
            }
            else
            {
                // With F() and E() both zero, the position is LeftIndent. With 36 and -18 this is
                // 36, past the labelStart of 18, so the trailing character is Tab. With a
                // FirstLineIndent of 0, labelStart is also 36, so the result is Nothing.
                position = paragraph.ParagraphFormat.LeftIndent;
            }

            Lists.ListTrailingCharacter trailingCharacter = position <= labelStart ? Lists.ListTrailingCharacter.Nothing : Lists.ListTrailingCharacter.Tab;
            return TabStop.a(position, trailingCharacter);
        }

        private static double GetLabelWidth(Paragraph paragraph)
        {
            Lists.ListLabel label = paragraph.ListLabel;
            Lists.ListLevel level = paragraph.Ia();
            // Measures the label text in the label's font name and size, using the regular style.
            Di fontMetrics = paragraph.Document.vakp4t7mrajd5nwq2uqljxjc9uatfalc1RIla().Ii1RIa(label.Font.Name, (float)label.Font.Size, dEb.Regular);
            double textWidth = fontMetrics.ia(label.u());
            // The converted E() value is added to the measured text width.
            return Ag.Ga(level.E()) + textWidth;
        }
    }
}
