/*
 * Turns each he element on the page into an nk entry in the result. Recognize matches the
 * element's bubbles through Matcher.gqr, aligns them with the shared BubbleAligner, recognizes
 * them at the element's hao threshold and appends an nk that holds them. Recalculate later walks
 * the nk entries already in the result and re-evaluates their bubbles, either by rerunning
 * alignment and recognition or by re-thresholding only. Both methods read and raise the
 * Matcher.gqk counter that the other recognizers also use.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class BubbleGroupRecognizer : BaseRecognizer
{
    /// <summary>
    /// The same aligner is also handed to the base constructor; it is kept here for the ejo calls.
    /// </summary>
    private BubbleAligner aligner;
    public BubbleGroupRecognizer(Aspose.OMR.OMRFile.OmrPage page, Aspose.OMR.TemplateMatcher matcher, BubbleAligner bubbleAligner, double[] transformVector) : base(page, matcher, bubbleAligner, transformVector)
    {
        aligner = bubbleAligner;
    }

    internal override bool CanExtract(IOmrElement element)
    {
        return element is nk;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is he;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element) 
    {
        var group = element as nk;
        if (group == null)
            yield break;
        foreach (var bubble in group.duu())
            yield return bubble;
    }

    internal override void Recalculate(ref RecognitionResult recognitionResult, int threshold, bool realign) 
    {
        var bubbless = from id in recognitionResult.OmrElements where id is nk select id;
        foreach (var id in bubbless)
        {
            var result = (id as nk).duu().ToArray();
            // The element's own value wins when dww() is zero or more, and any negative value
            // falls back to the caller's threshold. For example, dww() = -1 with threshold 50
            // gives 50, while dww() = 0 gives 0.
            int num = (id as nk).dww() >= 0 ? (id as nk).dww() : threshold;
            if (realign)
            {
                // Realigning runs dag, ejo, RecognizeBubbles and daf on the same array in that
                // order, ending with daf as Recognize does.
                BubbleBatch.dag(result);
                aligner.ejo(result);
                RecognizeBubbles(result, num);
                BubbleBatch.daf(result);
            }
            else
            {
                ThresholdBubbles(result, num);
            }
        }
    }

    internal override void Recognize(ref RecognitionResult recognitionResult, int threshold) 
    {
        var bubbless = from id in base.Page.Elements where id is he select id;
        foreach (he id in bubbless)
        {
            // Work goes on while dpw() is true or the shared Matcher.gqk count is at most dpl.
            // Otherwise the method returns at once, keeping the elements already added and
            // skipping the rest.
            if (ProcessingLimits.dpw() || Matcher.gqk <= ProcessingLimits.dpl)
            {
                Bubble[] result = Matcher.gqr(
                    id.han, id.ham, id.hal, id.Name, TransformVector, -1
                ).ToArray();
                aligner.ejo(result.ToArray());
                RecognizeBubbles(result, id.hao);
                BubbleBatch.daf(result);
                nk newelem = new nk(result.ToList(), id.Name, id.hao);
                recognitionResult.OmrElements.Add(newelem);
                // The count rises only after the element has been added, so each processed he adds
                // exactly one.
                Matcher.gqk++;
            }
            else
            {
                return;
            }
        }
    }
}
