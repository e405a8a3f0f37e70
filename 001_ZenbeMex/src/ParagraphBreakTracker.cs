/*
 * Decides when the builder needs a fresh paragraph and tidies the current paragraph before leaving
 * it. Callers record demand through RequireBreak, MarkPending or SetListItem, which set isActive
 * and isPending. StartNewParagraph acts only while isActive is set: it strips trailing characters
 * 11, turns '\n' into character 11, inserts the paragraph and clears both flags. BeginScope and
 * EndScope must be paired; they move the builder to another paragraph and back, saving and
 * restoring both flags and the table finalizer's state.
 */
using ZenbeMex;

/// <summary>
/// Filters out unwanted paragraph breaks.
/// </summary>
internal sealed class ParagraphBreakTracker
{
    private bool isActive;

    private readonly DocumentBuilder builder;
    private readonly TableFinalizer tableFinalizer;

    /// <summary>
    /// Set by MarkPending; makes the next RequireBreak activate even if the paragraph holds only
    /// bookmarks and break runs.
    /// </summary>
    private bool isPending;
    /// <summary>
    /// Only one level of saved state exists, so a second BeginScope before the matching EndScope
    /// overwrites it.
    /// </summary>
    private Paragraph savedParagraph;
    private bool savedActive;
    private bool savedPending;
    private int savedFinalizerState;

    internal ParagraphBreakTracker(DocumentBuilder documentBuilder, TableFinalizer finalizer)
    {
        this.builder = documentBuilder;
        this.tableFinalizer = finalizer;
    }

    internal void ClearPending()
    {
        SetActive(false);
        isPending = false;
    }

    internal void StartNewParagraph()
    {
        if (!IsActive())
            return;

        RemoveTrailingBreaks();
        ReplaceNewlines();
        Paragraph newParagraph = builder.InsertParagraph();

        newParagraph.fhfb().bfvx();
        newParagraph.fhfa().bfvx();

        tableFinalizer.epbb(false);

        SetActive(false);
        isPending = false;
    }

    /// <summary>
    /// Activates if a break is pending, the paragraph is null, or the paragraph has content other
    /// than bookmarks. When canFilterNewlines is true, runs made only of characters 12 and 14 also
    /// don't count as content. This method never clears the flag.
    /// </summary>
    internal void RequireBreak(bool canFilterNewlines)
    {
        if (isPending || !selectionContainsOnlyNewlines(canFilterNewlines))
            SetActive(true);
    }

    internal void SetListItem(bool canFilterNewlines)
    {
        this.RequireBreak(canFilterNewlines);
        if (canFilterNewlines)
        {
            // A paragraph that is a list item always gets a new paragraph here, even when
            // RequireBreak found nothing worth keeping.
            if (builder.CurrentParagraph.IsListItem)
                SetActive(true);
            StartNewParagraph();
        }
        else
            MarkPending();
    }

    internal void MarkPending()
    {
        isPending = true;
    }

    internal void CleanParagraph()
    {
        RemoveTrailingBreaks();
        ReplaceNewlines();
    }

    internal void BeginScope(Paragraph batchPara)
    {
        this.savedParagraph = builder.CurrentParagraph;
        builder.MoveTo(batchPara);
        this.savedActive = IsActive();
        this.savedPending = isPending;
        this.savedFinalizerState = tableFinalizer.epbb();

        this.ClearPending();
    }

    internal void EndScope()
    {
        builder.MoveTo(savedParagraph);
        this.savedParagraph = null;
        SetActive(savedActive);
        this.isPending = this.savedPending;
        this.tableFinalizer.epbb(this.savedFinalizerState);
    }

    /// <summary>
    /// Scans children from last to first. An empty paragraph yields true, and when
    /// includingSoftLineBreaks is false any run yields false.
    /// </summary>
    private bool selectionContainsOnlyNewlines(bool includingSoftLineBreaks)
    {
        Paragraph curPara = builder.CurrentParagraph;
        if (curPara == null)
            return false;

        for (Node curNode = curPara.LastChild; curNode != null; curNode = curNode.PreviousSibling)
        {
            NodeType nodeType = curNode.NodeType;
            switch (nodeType)
            {
                case NodeType.BookmarkStart:
                case NodeType.BookmarkEnd:
                    break;
                case NodeType.Run:
                    if (!includingSoftLineBreaks ||
                        !IsBreakOnlyRun((Run)curNode))
                    {
                        return false;
                    }
                    break;
                default:
                    return false;
            }
        }

        return true;
    }

    private void RemoveTrailingBreaks()
    {
        // Attributes 1220 and 1230 are adjusted only when both removals succeed, meaning two
        // trailing characters 11 were found. If only the first succeeds, that one character stays
        // removed.
        if (!RemoveTrailingLineBreak() ||
            !RemoveTrailingLineBreak())
            return;

        Paragraph curPara = builder.CurrentParagraph;
        if ((int)curPara.fheq(1220, RevisionsView.Original) != 240)
        {
            curPara.fhfa().emld(240);
        }

        if (((bool)curPara.fheq(1230, RevisionsView.Original)))
        {
            curPara.fhfa().emlm(false);
        }
    }

    private bool RemoveTrailingLineBreak()
    {
        Paragraph curPara = builder.CurrentParagraph;
        if (curPara == null)
            return false;

        Run lastRun = null;
        for (Node node = curPara.LastChild; node != null; node = node.PreviousSibling)
        {
            if (node.NodeType == NodeType.Run)
            {
                lastRun = (Run)node;
                break;
            }
        }

        if (lastRun == null)
            return false;

        // Only a run whose ffyk().afgq() is 0 is trimmed. A run that holds just that one character
        // is removed entirely rather than left empty.
        if (lastRun.ffyk().afgq() != 0)
            return false;

        int textLen = lastRun.Text.Length;
        if (textLen == 0 || lastRun.Text[textLen - 1] != 11)
            return false;

        if (textLen == 1)
            lastRun.Remove();
        else
            lastRun.Text = lastRun.Text.Substring(0, textLen - 1);

        return true;
    }

    private void ReplaceNewlines()
    {
        Paragraph curPara = builder.CurrentParagraph;
        if (curPara == null)
            return;

        for (Node node = curPara.LastChild; node != null; node = node.PreviousSibling)
        {
            if (node.NodeType != NodeType.Run)
                continue;

            Run run = (Run)node;
            if (run.Text.IndexOf('\n') < 0)
                continue;

            run.Text = run.Text.Replace('\n', (char)11);
        }
    }

    private static bool IsBreakOnlyRun(Run curRun)
    {
        string runText = curRun.Text;
        for (int i = 0; i < runText.Length; i++)
        {
            switch (runText[i])
            {
                case (char)12:
                case (char)14:
                    break;
                default:
                    return false;
            }
        }

        return true;
    }

    internal bool IsActive()
    {
        return isActive;
    }

    private void SetActive(bool value)
    {
        isActive = value;
    }
}
