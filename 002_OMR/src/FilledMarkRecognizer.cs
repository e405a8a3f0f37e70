/*
 * Applies filled marks (ol elements) to answers that other recognizers have already put in the
 * result. For each ol on the page, RecognizeMarks finds the result element whose QuestionName
 * equals its hch. It then matches and recognizes the mark's own bubbles. When any of them is
 * filled, a BoxElement target is rewritten so its bubbles carry hci and only the first is marked
 * filled. Recognize and Recalculate both run this same pass, so realign has no effect here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class FilledMarkRecognizer : BaseRecognizer
{
    private BubbleAligner aligner;
    public FilledMarkRecognizer(Aspose.OMR.OMRFile.OmrPage page, Aspose.OMR.TemplateMatcher matcher, BubbleAligner bubbleAligner, double[] transformVector) : base(page, matcher, bubbleAligner, transformVector)
    {
        aligner = bubbleAligner;
    }

    /// <summary>
    /// Marks add no bubbles of their own to the result, so nothing is offered for extraction.
    /// </summary>
    internal override bool CanExtract(IOmrElement element)
    {
        return false;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is ol;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element) 
    {
        yield break;
    }

    internal override void Recalculate(ref RecognitionResult recognitionResult, int threshold, bool realign) 
    {
        RecognizeMarks(Page.Elements, ref recognitionResult, threshold);
    }

    internal override void Recognize(ref RecognitionResult recognitionResult, int threshold) 
    {
        RecognizeMarks(Page.Elements, ref recognitionResult, threshold);
    }

    private void RecognizeMarks(IEnumerable<OmrElement> elements, ref RecognitionResult recognitionResult, int threshold) 
    {
        var list = from id in elements where id is ol select id;
        foreach (ol curr in list)
        {
            // The limit is checked before the name lookup. Once the shared Matcher.gqk count
            // passes dpl while dpw() is false, the method returns without throwing for the
            // remaining marks.
            if (ProcessingLimits.dpw() || Matcher.gqk <= ProcessingLimits.dpl)
            {
                // The name match ignores case. The target must already be in recognitionResult, so
                // another recognizer has to add it first. A missing name aborts the whole pass
                // with an exception.
                var elem = recognitionResult.OmrElements.FirstOrDefault(a => curr.hch.Equals(a.QuestionName, StringComparison.InvariantCultureIgnoreCase));
                if (elem == null)
                    throw new Exception("Can not find element by name: " + curr.hch);
                var bubbles = Matcher.gqr(
                    curr.hbs, curr.hbr, curr.hbq, curr.Name, TransformVector, -100
                );
                Bubble[] result = bubbles.ToArray();
                aligner.ejo(result);
                // Every mark uses the caller's threshold; no per-element value is read here.
                RecognizeBubbles(result, threshold);
                BubbleBatch.daf(result);

                if (result.Any(a => a.IsFilled)) 
                {
                    // Here the shared count rises only when a mark is filled, not for every
                    // element processed.
                    Matcher.gqk++;

                    if (elem is BoxElement)
                    {
                        var rv = elem as BoxElement;
                        // Every bubble of the target gets hci as its Value and is cleared first,
                        // so that afterwards only the first bubble is filled. First() throws if
                        // the box has no bubbles, and targets that are not a BoxElement are left
                        // unchanged.
                        rv.duu().ForEach(a => { a.Value = curr.hci; a.IsFilled = false; });
                        rv.duu().First().IsFilled = true;
                    }
                }
            }
            else
            {
                return;
            }
        }
    }
}
