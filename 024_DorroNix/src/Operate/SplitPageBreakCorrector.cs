/*
 * Removes a page-break character, form feed, from the end of Word document content, and deletes a
 * paragraph that this leaves with no children. ProcessSection looks at the first run of the
 * section's last Body; ProcessLastParagraph looks at a paragraph's last child;
 * RemovePageBreakFromParagraph drops a leading run made only of the break. The shared
 * RemovePageBreak removes a run that is only a form feed or trims trailing form feeds from a
 * longer one.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using System;

namespace DorroNix.Operate
{
    public class SplitPageBreakCorrector
    {
        private const string PageBreakStr = "\f";
        private const char PageBreak = '\f';

        public static void ProcessSection(Section section)
        {
            if (section.ChildNodes.Count == 0) return;
            Body body = GetLastOrDefaultOfBody(section.ChildNodes);
            if (body == null) return;
            // The true argument makes the search deep, so runs nested inside tables or other
            // containers of the body are included.
            NodeCollection childrenOfRun = body.GetChildNodes(NodeType.Run, true);
            // Although stored as lastRun, this is the first run found in document order.
            Run lastRun = GetFirstOrDefaultOfRun(childrenOfRun);
            if (lastRun != null)
            {
                RemovePageBreak(lastRun);
            }
        }

        private static Body GetLastOrDefaultOfBody(NodeCollection nodeList)
        {
            if (nodeList.Count > 0)
            {
                // Scans from the end so the last Body child wins; returns null if there is none.
                for (int i = nodeList.Count - 1; i >= 0; --i)
                {
                    if (nodeList[i] is Body)
                    {
                        return (Body)nodeList[i];
                    }
                }
            }
            return null;
        }

        private static Run GetFirstOrDefaultOfRun(NodeCollection nodeList)
        {
            if (nodeList.Count > 0)
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    if (nodeList[i] is Run)
                    {
                        return (Run)nodeList[i];
                    }
                }
            }
            return null;
        }

        public static void RemovePageBreakFromParagraph(Paragraph paragraph)
        {
            // Expects the first child to be a Run; the cast throws if it is another node type.
            Run firstRun = (Run)paragraph.FirstChild;
            // Only a run that is exactly one form feed is removed; text before or after it keeps
            // the run, and an emptied paragraph is not removed here.
            if (firstRun.Text.Equals(PageBreakStr))
            {
                paragraph.RemoveChild(firstRun);
            }
        }

        public static void ProcessLastParagraph(Paragraph paragraph)
        {
            // Requires at least one child; an empty paragraph would give index -1 and throw.
            ZenbeMex.Node lastNode = paragraph.ChildNodes[(paragraph.ChildNodes.Count - 1)];
            if (lastNode.NodeType == NodeType.Run)
            {
                Run lastRun = (Run)lastNode;
                RemovePageBreak(lastRun);
            }
        }

        private static void RemovePageBreak(Run run)
        {
            Paragraph parentParagraph = run.ParentParagraph;
            // A run holding only the break is removed whole rather than left with empty text.
            bool isRemoved = run.Text.Equals(PageBreakStr);
            if (isRemoved)
            {
                parentParagraph.RemoveChild(run);
            }
            else
            {
                if (run.Text.EndsWith(PageBreakStr))
                {
                    // TrimEnd strips every trailing form feed, so "abc\f\f" becomes "abc".
                    run.Text = run.Text.TrimEnd(PageBreak);
                }
            }
            // The parent is read before removal, so an emptied paragraph can still be removed from
            // its own parent.
            if (parentParagraph.ChildNodes.Count == 0)
            {
                CompositeNode parentNode = parentParagraph.ParentNode;
                parentNode.RemoveChild(parentParagraph);
            }
        }
    }
}
