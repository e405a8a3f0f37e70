/*
 * Walks a page's artifacts, tracking the latest header and footer parsed on the page and recording
 * each watermark as a text item before deleting its drawing operators. Removal matches operators
 * by their joined text. A watermark's operators are deleted from the page content when found
 * there, and otherwise searched for in the page's forms, descending through nested forms. Header,
 * footer and block list live in fields across calls, so one instance can gather watermark items
 * from many pages.
 */
using System.Collections;
using System.Collections.Generic;
using DraneZo;

internal sealed class PageArtifactCleaner
{
    private HeaderFooterChangeInfo currentBlock;
    private HeaderFooterChangeInfo pendingBlock;
    private List<ComparisonOptionsBase> blocks;

    internal PageArtifactCleaner()
    {
        // Watermark items collected by StripArtifacts accumulate in this list.
        SetBlocks(new List<ComparisonOptionsBase>());
    }

    internal HeaderFooterChangeInfo GetCurrentBlock()
    {
        return currentBlock;
    }

    internal void SetCurrentBlock(HeaderFooterChangeInfo block)
    {
        currentBlock = block;
    }

    internal HeaderFooterChangeInfo GetPendingBlock()
    {
        return pendingBlock;
    }

    internal void SetPendingBlock(HeaderFooterChangeInfo block)
    {
        pendingBlock = block;
    }

    internal List<ComparisonOptionsBase> GetBlocks()
    {
        return blocks;
    }

    internal void SetBlocks(List<ComparisonOptionsBase> newBlocks)
    {
        blocks = newBlocks;
    }

    internal void StripArtifacts(Page page)
    {
        // Any exception is passed on to the caller; the page can be left partly cleaned.
        foreach (Artifact artifact in page.Artifacts)
        {
            if (artifact.Subtype == Artifact.ArtifactSubtype.Header)
            {
                // The parsed header is tagged with the page number and kept only if some entry has
                // non-blank text; otherwise the current block is reset to null.
                SetCurrentBlock(ArtifactParser.ParseArtifact(artifact));
                GetCurrentBlock().SetDepth(page.Number);
                if (GetCurrentBlock().Entries().Count != 0 && !AllBlank(GetCurrentBlock().Entries()))
                {
                    continue;
                }
                SetCurrentBlock(null);
            }
            else if (artifact.Subtype == Artifact.ArtifactSubtype.Footer)
            {
                // The footer follows the same rule as the header, but is kept in the pending
                // block.
                SetPendingBlock(ArtifactParser.ParseArtifact(artifact));
                GetPendingBlock().SetDepth(page.Number);
                if (GetPendingBlock().Entries().Count == 0 || AllBlank(GetPendingBlock().Entries()))
                {
                    SetPendingBlock(null);
                }
            }
            else if (artifact.Subtype == Artifact.ArtifactSubtype.Watermark)
            {
                // The item is recorded before the operators are deleted.
                GetBlocks().Add(new ArtifactTextItem(artifact, page.Number));
                RemoveArtifact(artifact, page);
            }
        }

        // RemoveArtifact returns at once for any subtype other than watermark, so this pass acts
        // only on watermarks.
        foreach (Artifact artifact in page.Artifacts)
        {
            RemoveArtifact(artifact, page);
        }
    }

    private static bool AllBlank(ICollection<IRecordSet> entries)
    {
        // An empty collection counts as all blank, since 0 equals 0. Example: entries "  " and "A"
        // give one blank out of two, so the result is false.
        int blankCount = 0;
        if (entries.Count > 0)
        {
            foreach (IRecordSet entry in entries)
            {
                if (entry.GetText().Trim() == string.Empty)
                {
                    blankCount++;
                }
            }
        }
        return blankCount == entries.Count;
    }

    private void RemoveArtifact(Artifact artifact, Page page)
    {
        if (artifact.Subtype != Artifact.ArtifactSubtype.Watermark)
        {
            return;
        }

        // The artifact's own operators and its form's operators are removed separately, each first
        // from the page content and then from the forms.
        var operators = new Operator[artifact.Contents.Count];
        var formOperators = new Operator[artifact.Form.Contents.Count];
        artifact.Form.Contents.CopyTo(formOperators, 0);
        artifact.Contents.CopyTo(operators);
        string operatorsText = JoinOperators(operators);
        string formOperatorsText = JoinOperators(formOperators);
        // Matching is textual: the artifact's operators must appear as one contiguous run in the
        // page's joined operator text.
        string pageText = JoinOperators(page.Contents);

        if (pageText.Contains(operatorsText))
        {
            page.Contents.Delete(operators);
        }
        else
        {
            // The forms are searched only when the operators were not found in the page content.
            foreach (XForm form in page.Resources.Forms)
            {
                RemoveFromForm(form, operators, operatorsText);
            }
        }

        // When the form operators are found in the page content they are deleted there and the
        // forms are not searched.
        if (pageText.Contains(formOperatorsText))
        {
            page.Contents.Delete(formOperators);
            return;
        }

        foreach (XForm form in page.Resources.Forms)
        {
            RemoveFromForm(form, formOperators, formOperatorsText);
        }
    }

    private void RemoveFromForm(XForm form, IList<Operator> operators, string operatorsText)
    {
        string formText = JoinOperators(form.Contents);
        // A form with nested forms is searched only through them; its own contents are compared
        // only when it has no nested forms.
        if (form.Resources.Forms.Count > 0)
        {
            foreach (XForm innerForm in form.Resources.Forms)
            {
                RemoveFromForm(innerForm, operators, operatorsText);
            }
        }
        else if (formText.Contains(operatorsText))
        {
            form.Contents.Delete(operators);
        }
    }

    private static string JoinOperators(IEnumerable operators)
    {
        string text = string.Empty;
        foreach (Operator op in operators)
        {
            // A null operator adds nothing to the text.
            text += op?.ToString();
        }
        return text;
    }
}
