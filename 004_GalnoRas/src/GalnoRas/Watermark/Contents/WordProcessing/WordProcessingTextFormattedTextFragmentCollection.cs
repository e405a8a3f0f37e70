/*
 * Builds and edits the fragments of one matched text watermark, whose match may span several
 * adjacent runs. The constructor walks sibling runs from the match start and takes one fragment
 * per run until the matched characters are used up. Removing or creating fragments first splits
 * runs at fragment boundaries, and SplitRun re-points affected fragments of every text watermark
 * in the parent's collection. Removing the last active fragment leaves its emptied run as a
 * placeholder, which marks where the next created fragment goes.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZenbeMex;
using ZenbeMex.Replacing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Watermarks;
using GalnoRas.Watermark.Watermarks;
using Font = GalnoRas.Watermark.Watermarks.Font;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    /// <summary>
    /// Encapsulates formatted text fragment collection of word processing watermarkable content.
    /// </summary>
	[ComVisible(false)]
    public class WordProcessingTextFormattedTextFragmentCollection : WordProcessingFormattedTextFragmentCollection
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly WordProcessingTextPossibleWatermark parent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Run placeholderRun;

        internal WordProcessingTextFormattedTextFragmentCollection(ReplacingArgs replaceArgs, WordProcessingTextPossibleWatermark parent) : base(FormattedTextFragmentCollectionType.UnlimitedFragments)
        {
            this.parent = parent;
            Node node = replaceArgs.MatchNode;
            // Non-run siblings are skipped without using up characters. Example: an 8-character
            // match at offset 3 of a 6-character run, followed by a 10-character run, gives
            // fragment (3,3) with 5 remaining, then (0,5) with -5 remaining, which ends the loop.
            for (int remainingCharCount = replaceArgs.Match.Value.Length; remainingCharCount > 0 && node != null; node = node.NextSibling)
            {
                if (node.NodeType == NodeType.Run)
                {
                    int offset = replaceArgs.MatchNode == node ? replaceArgs.MatchOffset : 0;
                    int charCount = node.GetText().Length - offset;
                    int fragmentCharCount = Math.Min(remainingCharCount, charCount);
                    GetItems().Add(new WordProcessingTextFormattedTextFragment((Run)node, offset, fragmentCharCount));
                    remainingCharCount -= charCount;
                }
            }
        }

        internal override void OnItemRemoving(FormattedTextFragment item)
        {
            WordProcessingTextFormattedTextFragment fragment = (WordProcessingTextFormattedTextFragment)item;
            // Stale fragments are skipped. Otherwise the run is cut down to exactly the fragment's
            // text and removed if other active fragments remain; when none remain, it is emptied
            // and kept as the placeholder.
            if (!fragment.IsStale())
            {
                SplitFragmentRun(fragment);
                if (CountActiveFragments() > 1)
                {
                    fragment.GetRun().Remove();
                    return;
                }
                fragment.GetRun().Text = string.Empty;
                placeholderRun = fragment.GetRun();
            }
        }

        internal override FormattedTextFragment CreateFragment(int index, string text, Font font, Color foregroundColor, Color backgroundColor)
        {
            Document document = ((WordProcessingContent)parent.Parent.GetContent()).GetDocument();
            Run run = CreateRun(document, text, font, foregroundColor, backgroundColor);
            // The new run goes before the fragment at index, or after the last fragment when index
            // is past the end. That neighbor is checked and split first, so the new run lands on a
            // fragment boundary.
            if (GetItems().Count > 0)
            {
                if (index < GetItems().Count)
                {
                    WordProcessingTextFormattedTextFragment fragment = (WordProcessingTextFormattedTextFragment)GetItems()[index];
                    PrepareFragment(fragment);
                    fragment.GetRun().ParentNode.InsertBefore(run, fragment.GetRun());
                }
                else
                {
                    WordProcessingTextFormattedTextFragment fragment = (WordProcessingTextFormattedTextFragment)GetItems()[GetItems().Count - 1];
                    PrepareFragment(fragment);
                    fragment.GetRun().ParentNode.InsertAfter(run, fragment.GetRun());
                }
            }
            else
            {
                ReplacePlaceholderRun(run);
            }
            return new WordProcessingTextFormattedTextFragment(run, 0, run.Text.Length);
        }

        private void ReplacePlaceholderRun(Run run)
        {
            if (placeholderRun != null)
            {
                placeholderRun.ParentNode.InsertAfter(run, placeholderRun);
                placeholderRun.Remove();
                placeholderRun = null;
                return;
            }
            // Without fragments or a placeholder there is no position in the document for the new
            // run.
            ArgumentGuard2.ThrowCollectionModified();
        }

        private void PrepareFragment(WordProcessingTextFormattedTextFragment fragment)
        {
            CheckFragment(fragment);
            SplitFragmentRun(fragment);
        }

        private void SplitFragmentRun(WordProcessingTextFormattedTextFragment fragment)
        {
            // After the start split, fragments re-pointed by SplitRun sit on the tail at offset 0,
            // so the second check reads that run. Example: "abcdefgh" with offset 2 and length 3
            // becomes "ab" | "cdefgh", then "cde" | "fgh".
            if (fragment.GetStartOffset() > 0)
            {
                SplitRun(fragment.GetRun(), fragment.GetStartOffset());
            }
            if (fragment.GetLength() < fragment.GetRun().Text.Length)
            {
                SplitRun(fragment.GetRun(), fragment.GetLength());
            }
        }

        private void SplitRun(Run run, int offset)
        {
            // The tail is a clone of the run, so it keeps the run's formatting before the text is
            // divided.
            Run tail = (Run)run.Clone(true);
            tail.Text = run.Text.Substring(offset);
            run.Text = run.Text.Substring(0, offset);
            run.ParentNode.InsertAfter(tail, run);
            foreach (PossibleWatermark watermark in parent.GetWatermarkCollection())
            {
                WordProcessingTextPossibleWatermark textWatermark = watermark as WordProcessingTextPossibleWatermark;
                if (textWatermark == null)
                {
                    continue;
                }
                foreach (WordProcessingTextFormattedTextFragment fragment in textWatermark.FormattedTextFragments)
                {
                    if (fragment.GetRun() == run)
                    {
                        // Example: with a cut at 3, offset 5 becomes offset 2 on the tail. Each
                        // fragment on either piece refreshes its original length, so the split
                        // alone does not make it stale.
                        if (fragment.GetStartOffset() >= offset)
                        {
                            fragment.SetRun(tail);
                            fragment.SetStartOffset(fragment.GetStartOffset() - offset);
                        }
                        fragment.SetOriginalLength(fragment.GetRun().Text.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Counts fragments whose run is still attached and unchanged in length.
        /// </summary>
        private int CountActiveFragments()
        {
            int count = 0;
            foreach (FormattedTextFragment item in GetItems())
            {
                if (!((WordProcessingTextFormattedTextFragment)item).IsStale())
                {
                    count++;
                }
            }
            return count;
        }
    }
}
