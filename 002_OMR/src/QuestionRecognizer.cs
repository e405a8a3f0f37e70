/*
 * Creates one QuestionResult2 for each QuestionBlock on the page, holding the bubbles matched from
 * the block's non-null anchors with the local transform vector. Each match set is aligned by the
 * shared BubbleAligner, recognized with o and passed to BubbleBatch.daf before it is stored.
 * Recalculate reprocesses the stored bubbles of every QuestionResult2 already in the result, with
 * a full pass when x is true and thresholding alone otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class QuestionRecognizer : BaseRecognizer
{
    private BubbleAligner _bubbleAligner;

    #region #### Constructor ####

    /// <summary>
    /// Конструктор.
    /// </summary>
    public QuestionRecognizer(OmrPage page,
        TemplateMatcher matcher,
        BubbleAligner bubbleAligner,
        double[] localTransformVector)
        : base(page, matcher, bubbleAligner, localTransformVector)
    {
        _bubbleAligner = bubbleAligner;
    }

    #endregion

    #region #### Protected methods ####

    internal override bool CanExtract(IOmrElement a)
    {
        return a is QuestionResult2;
    }

    internal override bool CanRecognize(OmrElement a)
    {
        return a is QuestionBlock;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement a)
    {
        var questionResult = a as QuestionResult2;
        // Elements that are not question results yield no bubbles.
        if (questionResult == null)
        {
            yield break;
        }
        var bubbles = questionResult.dwp();
        foreach (var bubble in bubbles)
        {
            yield return bubble;
        }
    }

    internal override void Recalculate(ref RecognitionResult a, int o, bool x)
    {
        var questions = a.OmrElements.Where(q => q is QuestionResult2);
        foreach (QuestionResult2 question in questions)
        {
            var bubbles = question.dwp().ToArray();
            // A full pass runs dag, alignment, recognition and daf on the stored bubbles;
            // otherwise they are only thresholded with o.
            if (x)
            {
                BubbleBatch.dag(bubbles);
                _bubbleAligner.ejo(bubbles);
                RecognizeBubbles(bubbles, o);
                BubbleBatch.daf(bubbles);
            }
            else
            {
                ThresholdBubbles(bubbles, o);
            }
        }
    }

    internal override void Recognize(ref RecognitionResult a, int o)
    {
        var questions = Page.Elements.Where(q => q is QuestionBlock).ToList();
        foreach (QuestionBlock q in questions)
        {
            // Here break is used, so questions finished before the shared counter passes dpl stay
            // in the result; the counter grows once per question.
            if (!ProcessingLimits.dpw() && Matcher.gqk > ProcessingLimits.dpl) break;
            // Null anchors are removed before they reach the matcher.
            var anchors = q.hbh.Where(w => w != null).ToList();
            var matches = Matcher.gqr(anchors, q.hbf, q.hbg, q.Name, TransformVector, -1).ToArray();
            // ToArray gives ejo a separate array holding the same Bubble objects, so alignment
            // still changes the bubbles stored below.
            _bubbleAligner.ejo(matches.ToArray());
            RecognizeBubbles(matches, o);
            BubbleBatch.daf(matches);

            var question = new QuestionResult2();
            question.QuestionName = q.Name;
            question.dwq(matches.ToList());
            Matcher.gqk++;
            a.OmrElements.Add(question);
        }
    }

    #endregion
}
