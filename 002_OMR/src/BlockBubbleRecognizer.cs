/*
 * Reads block-shaped answer areas. For each BlockTemplate on the page, the template matcher turns
 * each row's corners into bubbles, the BubbleAligner positions them, and they are recognized
 * against a threshold. The rows are then collected as BoxElement entries under one BlockElement,
 * which is added to the result. Recalculate later revisits those BlockElements, either redoing the
 * aligner and recognition steps or only re-thresholding. Both passes end by running
 * RemoveBlankRows over the whole result list.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class BlockBubbleRecognizer : BaseRecognizer
{
    private BubbleAligner _matcher;
    public BlockBubbleRecognizer(OmrPage page, TemplateMatcher matcher, BubbleAligner indmatcher, double[] transformVector)
        : base(page, matcher, indmatcher, transformVector)
    {
        _matcher = indmatcher;
    }

    internal override bool CanExtract(IOmrElement omrElement)
    {
        return omrElement is BlockElement;
    }

    internal override bool CanRecognize(OmrElement omrElement)
    {
        return omrElement is BlockTemplate;
    }

    /// <summary>
    /// Flattens a BlockElement row by row into one lazy sequence. Any other element type yields an
    /// empty sequence rather than throwing, and the check runs only once enumeration starts.
    /// </summary>
    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement omrElement)
    {
        var variableQuestion = omrElement as BlockElement;

        if (variableQuestion == null)
        {
            yield break;
        }

        foreach (var row in variableQuestion.GetRows())
        {
            foreach (var bubble in row.GetBubbles())
            {
                yield return bubble;
            }
        }
    }

    /// <summary>
    /// Each block's bubbles are flattened across all its rows before processing. Every row gets the
    /// caller's threshold here, not the per-row threshold that Recognize applies.
    /// </summary>
    internal override void Recalculate(ref RecognitionResult result, int threshold, bool findInD)
    {
        IEnumerable<BlockElement> variableQuestions = result.OmrElements.Where(omr => omr is BlockElement).Select(omr => (BlockElement)omr);
        foreach (var variableQuestion in variableQuestions)
        {
            var bubbles = variableQuestion.GetRows().SelectMany(row => row.GetBubbles()).ToArray();

            // When true, this runs the full RemoveDuplicates, aligner, RecognizeBubbles and
            // ClearWhiteSonds sequence. When false, only ThresholdBubbles runs on the existing
            // bubbles.
            if (findInD)
            {
                BubbleBatch.RemoveDuplicates(bubbles);
                _matcher.GetBubblesXYFromTransform(bubbles);
                RecognizeBubbles(bubbles, threshold);
                BubbleBatch.ClearWhiteSonds(bubbles);
            }
            else
            {
                ThresholdBubbles(bubbles, threshold);
            }
        }

        // Covers every element in the result, not only blocks, and replaces the list with a new
        // one.
        result.OmrElements = BubbleBatch.RemoveBlankRows(result.OmrElements).ToList();
    }

    internal override void Recognize(ref RecognitionResult result, int threshold)
    {
        IEnumerable<BlockTemplate> variableQuestions =
            Page.Elements.Where(omr => omr is BlockTemplate).Select(omr => (BlockTemplate)omr);

        foreach (var question in variableQuestions)
        {
            // Work stops only when both the time budget is spent and the match count is above
            // MaxMatchCount; either condition alone lets it continue. Blocks added before the
            // return stay in the result, and the final RemoveBlankRows call is skipped.
            if (!ProcessingLimits.HasTimeLeft() && Matcher.mostMatchsResultsCount > ProcessingLimits.MaxMatchCount)
            {
                return;
            }
            var rows = new BlockElement(question.Name);

            foreach (var row in question.variable_rows)
            {
                if (!ProcessingLimits.HasTimeLeft() && Matcher.mostMatchsResultsCount > ProcessingLimits.MaxMatchCount)
                {
                    return;
                }
                var bubbles = Matcher.GetBubblesByCenterCorners(row.Corners, row.BubbleWidth, row.BubbleHeight, row.Name, TransformVector, -1).ToArray();
                _matcher.GetBubblesXYFromTransform(bubbles.ToArray());

                // A row's own threshold applies only when positive. Zero or negative uses the
                // threshold passed in by the caller.
                var rowThreshold = row.Threshold > 0 ? row.Threshold : threshold;
                RecognizeBubbles(bubbles, rowThreshold);
                BubbleBatch.ClearWhiteSonds(bubbles);
                // Each row is added in template order, whatever its content; pruning happens only
                // after all blocks are done.
                rows.GetRows().Add(new BoxElement(bubbles.ToList(), row.Name, true));
            }

            // This is counted once per block, not per row, so the limit check at the start of the
            // next block sees the new count.
            Matcher.mostMatchsResultsCount++;

            result.OmrElements.Add(rows);
        }
        result.OmrElements = BubbleBatch.RemoveBlankRows(result.OmrElements).ToList();
    }
}
