/*
 * Queues footnotes that still need a reference mark and fills the mark from main-text runs.
 * ProcessRun finds the footnote for a run. Unless that note is auto-numbered, it joins the run's
 * text with the text of following runs that share its reference font properties, and removes those
 * runs from the document.
 */
using System.Collections.Generic;
using System.Text;

using ZenbeMex;
using ZenbeMex.Notes;

internal sealed partial class FootnoteQueue
{
    private readonly Queue<Footnote> queue = new Queue<Footnote>();

    public FootnoteQueue()
    {
    }

    /// <summary>
    /// Adds footnote to the queue.
    /// </summary>
    /// <param name="note"><see cref="Footnote"/> to add.</param>
    internal void QueueFootnote(Footnote note)
    {
        // Skips notes that already have a mark or are auto-numbered. A null note throws here.
        if (!string.IsNullOrEmpty(note.ReferenceMark) || note.IsAuto)
            return;

        queue.Enqueue(note);
    }

    /// <summary>
    /// Handles the given run.
    /// </summary>
    /// <param name="run">Run to handle.</param>
    /// <param name="ctx">Current story state.</param>
    internal void ProcessRun(Run run, StoryStateTracker ctx)
    {
        if (run.IsExcluded())
            return;

        if (ctx.CurrentStory() != StoryType.MainText)
            return;

        Footnote footnote = this.FindFootnote(run);
        if (footnote == null)
            return;

        // Auto-numbered notes leave their runs in place, since extraction removes them.
        if (!footnote.IsAuto)
            footnote.ReferenceMark = ExtractReferenceText(run);
    }

    private static string ExtractReferenceText(Run run)
    {
        Node curNode = run.NextSibling;
        FontProperties prevRunProps = null;
        StringBuilder result = null;

        while (curNode != null)
        {
            if (curNode.NodeType != NodeType.Run)
                break;

            Run curRun = (Run) curNode;
            FontProperties curRunProps = curRun.GetFontProperties(FontSlot.Reference);

            // The start run's properties are read once, so every sibling is compared with the
            // start run, not with its neighbour. For example, runs "1" and "a" with equal
            // properties followed by a run formatted differently give "1a".
            if (prevRunProps == null)
                prevRunProps = run.GetFontProperties(FontSlot.Reference);
            if (!FontProperties.AreEqual(curRunProps, prevRunProps))
                break;

            if (result == null)
                result = new StringBuilder(run.Text);

            result.Append(curRun.Text);
            // The next sibling is read before Remove so the walk does not depend on the removed
            // node's links.
            curNode = curNode.NextSibling;
            curRun.Remove();
        }

        run.Remove();

        // When no sibling matched, the start run's own text becomes the mark.
        if (result == null)
            return run.Text;

        return result.ToString();
    }

    private static bool ContainsReferenceChar(Footnote footnote)
    {
        // Endnotes always give false; otherwise the result is true if any descendant SpecialChar
        // has code 2.
        if (footnote.FootnoteType == FootnoteType.Endnote)
            return false;

        foreach (Node node in footnote.GetChildNodes(NodeType.SpecialChar, true))
        {
            if (((SpecialChar) node).GetCharCode() == 2)
                return true;
        }

        return false;
    }
}
