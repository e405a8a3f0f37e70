/*
 * Strips form-feed page-break characters from Word document nodes. RemovePageBreaks finds a
 * section's body, then trims or deletes the first run whose text ends in a form feed. A paragraph
 * left with no children is removed from its parent.
 */
using ZenbeMex;

static class PageBreakCleaner
{
    internal static void RemovePageBreaks(Section section)
    {
        NodeCollection nodeCollection = AnnotationWordsHelper.GetAllChildNodes(section);

        if (nodeCollection.Count == 0)
        {
            return;
        }

        Body body = null;
        // The loop does not break, so the last Body in the collection wins.
        foreach (Node node in nodeCollection)
        {
            if (node is Body)
            {
                body = node as Body;
            }
        }

        if (body == null)
        {
            return;
        }

        Run lastWithPageBreakRun = null;

        // The search stops at the first matching run in document order, so at most one page break
        // is removed per call.
        foreach (Run run in body.GetChildNodes(NodeType.Run, true))
        {
            if (run.Text.EndsWith("\f"))
            {
                lastWithPageBreakRun = run;
                break;
            }
        }

        if (lastWithPageBreakRun != null)
        {
            RemovePageBreak(lastWithPageBreakRun);
        }
    }

    internal static void RemoveLeadingPageBreak(Paragraph paragraph)
    {
        // The cast requires the first child to be a Run. Any other node type throws.
        Run firstRun = (Run)paragraph.FirstChild;

        if (firstRun.Text.Equals("\f"))
        {
            paragraph.RemoveChild(firstRun);
        }
    }

    private static void RemovePageBreak(Run run)
    {
        Paragraph parentParagraph = run.ParentParagraph;

        if (run.Text.Equals("\f"))
        {
            parentParagraph.RemoveChild(run);
        }
        else if (run.Text.EndsWith("\f"))
        {
            // TrimEnd removes every trailing form feed, not only one.
            run.Text = run.Text.TrimEnd('\f');
        }

        // This check runs after either branch, so a paragraph emptied by removing its only run is
        // removed as well.
        if (AnnotationWordsHelper.GetAllChildNodes(parentParagraph).Count == 0)
        {
            parentParagraph.ParentNode.RemoveChild(parentParagraph);
        }
    }
}
