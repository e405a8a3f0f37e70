/*
 * Reads question groups. For each QuestionElement on the page, the template matcher turns each row
 * of corners into bubbles, the BubbleAligner positions them, and they are recognized with the
 * caller's threshold. Each row is stored in a jagged bubble array inside a QuestionResult.
 * Recalculate revisits those QuestionResults row by row, either redoing the aligner and
 * recognition steps or only re-thresholding. Neither pass here prunes blank rows or increments the
 * match counter.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class QuestionBubbleRecognizer : BaseRecognizer
{
    private BubbleAligner _matcher;
    public QuestionBubbleRecognizer(OmrPage page, TemplateMatcher matcher, BubbleAligner indmatcher, double[] transformVector)
        : base(page, matcher, indmatcher, transformVector)
    {
        _matcher = indmatcher;
    }

    internal override bool CanExtract(IOmrElement omrElement)
    {
        return omrElement is QuestionResult;
    }

    internal override bool CanRecognize(OmrElement omrElement)
    {
        return omrElement is QuestionElement;
    }

    /// <summary>
    /// Yields bubbles row by row in array order. Any element that is not a QuestionResult yields an
    /// empty sequence.
    /// </summary>
    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement omrElement)
    {
        var questionGroup = omrElement as QuestionResult;

        if (questionGroup == null)
        {
            yield break;
        }

        foreach (var bubbles in questionGroup.bubbles)
        {
            foreach (var bubble in bubbles)
            {
                yield return bubble;
            }
        }
    }

    /// <summary>
    /// Each row is processed separately here, so RemoveDuplicates and recognition never mix bubbles
    /// from different rows of one group.
    /// </summary>
    internal override void Recalculate(ref RecognitionResult result, int threshold, bool findInD)
    {
        IEnumerable<QuestionResult> questionGroups = result.OmrElements
            .Where(omr => omr is QuestionResult)
            .Select(omr => (QuestionResult)omr);

        foreach (var questionGroup in questionGroups)
        {
            foreach (var bubbles in questionGroup.bubbles)
            {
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
        }
    }

    internal override void Recognize(ref RecognitionResult result, int threshold)
    {
        IEnumerable<QuestionElement> omrQuestionGroups = Page.Elements.Where(omr => omr is QuestionElement).Select(omr => (QuestionElement)omr);

        foreach (var omrQuestionGroup in omrQuestionGroups)
        {
            // Both conditions must hold to stop. Groups already added stay in the result; the
            // group in progress is not added.
            if (!ProcessingLimits.HasTimeLeft() && Matcher.mostMatchsResultsCount > ProcessingLimits.MaxMatchCount)
            {
                return;
            }

            var questionGroup = new QuestionResult();
            questionGroup.QuestionName = omrQuestionGroup.Name;
            // There is one slot per corner row, so row i of the result always lines up with
            // Corners[i].
            questionGroup.bubbles = new Bubble[omrQuestionGroup.Corners.Length][];

            for (int i = 0; i < omrQuestionGroup.Corners.Length; i++)
            {
                // Null anchors are dropped, so a row such as [a, null, c] passes only two corners
                // to the matcher.
                List<Anchor> cornersInCurrentRow = omrQuestionGroup.Corners[i].Where(el => el != null).ToList();
                Bubble[] row = Matcher.GetBubblesByCenterCorners(cornersInCurrentRow, omrQuestionGroup.BubbleWidth, omrQuestionGroup.BubbleHeight, omrQuestionGroup.Name, TransformVector, -1).ToArray();
                _matcher.GetBubblesXYFromTransform(row.ToArray());

                // The same caller threshold applies to every row, since question groups have no
                // per-row override.
                RecognizeBubbles(row, threshold);
                BubbleBatch.ClearWhiteSonds(row);

                questionGroup.bubbles[i] = row;
            }

            result.OmrElements.Add(questionGroup);
        }
    }
}
