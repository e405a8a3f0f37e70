/*
 * Fills in reference marks for footnotes that arrive without one. QueueFootnote keeps, in arrival
 * order, footnotes with an empty mark that are not IsAuto. Runs are then checked one at a time:
 * runs where fhgq() is true or the tracker is outside the main text are skipped,
 * FindPendingFootnote picks a matching footnote, and its mark is set from the text of that run and
 * its following runs. HasSeparatorMark reports whether a footnote, never an endnote, holds a
 * SpecialChar whose fiso() is 2.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using System.Collections.Generic;
using System.Text;

internal sealed partial class FootnoteReferenceFixer
{
    private readonly Queue<Footnote> pendingFootnotes = new Queue<Footnote>();

    public FootnoteReferenceFixer()
    {
    }

    internal void QueueFootnote(Footnote footnote)
    {
        bool hasMark = !string.IsNullOrEmpty(footnote.ReferenceMark);
        if (hasMark || footnote.IsAuto)
        {
            return;
        }
        this.pendingFootnotes.Enqueue(footnote);
    }

    internal void FixReferenceMark(Run run, StoryTypeTracker tracker)
    {
        if (run.fhgq())
        {
            return;
        }
        if (tracker.bvoe() != StoryType.MainText)
        {
            return;
        }
        Footnote footnote = this.FindPendingFootnote(run);
        if (footnote == null)
        {
            return;
        }
        if (!footnote.IsAuto)
        {
            footnote.ReferenceMark = FootnoteReferenceFixer.CollectRunText(run);
        }
    }

    /// <summary>
    /// Appends each following sibling run whose ProofingError property bag equals this run's and
    /// removes it, stopping at the first non-run or differing bag; the run itself is also removed,
    /// and its own text is returned when nothing was appended.
    /// </summary>
    private static string CollectRunText(Run run)
    {
        Node nextSibling = run.NextSibling;
        PropertyBag4 firstProps = null;
        StringBuilder stringBuilder = null;
        while (nextSibling != null)
        {
            if (nextSibling.NodeType != NodeType.Run)
            {
                break;
            }
            Run nextRun = (Run)nextSibling;
            PropertyBag4 nextProps = nextRun.fgfd(ContentKey.ProofingError);
            if (firstProps == null)
            {
                firstProps = run.fgfd(ContentKey.ProofingError);
            }
            if (!PropertyBag4.Equal(nextProps, firstProps))
            {
                break;
            }
            if (stringBuilder == null)
            {
                stringBuilder = new StringBuilder(run.Text);
            }
            stringBuilder.Append(nextRun.Text);
            nextSibling = nextSibling.NextSibling;
            nextRun.Remove();
        }
        run.Remove();
        if (stringBuilder == null)
        {
            return run.Text;
        }
        return stringBuilder.ToString();
    }

    private static bool HasSeparatorMark(Footnote footnote)
    {
        bool result;
        if (footnote.FootnoteType == FootnoteType.Endnote)
        {
            result = false;
        }
        else
        {
            foreach (Node node in footnote.GetChildNodes(NodeType.SpecialChar, true))
            {
                if (((SpecialChar)node).fiso() == 2)
                {
                    return true;
                }
            }
            result = false;
        }
        return result;
    }
}
