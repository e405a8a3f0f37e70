/*
 * Turns each field element on a page into a BubbleGroup in the recognition result and later
 * re-evaluates those groups. Recognize locates a field's bubbles through the matcher, then
 * calibrates and thresholds them with the field's own gsn value. It stores the resulting group and
 * counts it on Matcher.ghe, stopping early under the same processing limit check. Recalculate
 * revisits every BubbleGroup in the result and either fully recalibrates it or only re-thresholds
 * it. ExtractBubbles hands back a group's bubbles.
 */
using System.Linq;

internal sealed class FieldGroupRecognizer : Aspose.OMR.Recognition.Recognizers.Elements.BaseRecognizer
{
    private BubbleCalibrator calibrator;

    public FieldGroupRecognizer(Aspose.OMR.OMRFile.OmrPage page, Aspose.OMR.TemplateMatcher matcher, BubbleCalibrator bubbleCalibrator, double[] vector) 
        : base(page, matcher, bubbleCalibrator, vector)
    {
        calibrator = bubbleCalibrator;
    }

    internal override bool CanExtract(Aspose.OMR.Model.IOmrElement element)
    {
        return element is BubbleGroup;
    }

    internal override bool CanRecognize(Aspose.OMR.OMRFile.OmrElement element)
    {
        return element is FieldElement;
    }

    internal override System.Collections.Generic.IEnumerable<Aspose.OMR.Model.Bubble> ExtractBubbles(Aspose.OMR.Model.IOmrElement element)
    {
        var group = element as BubbleGroup;
        if (group == null)
            yield break;
        foreach (var bubble in group.drg())
            yield return bubble;
    }

    internal override void Recalculate(ref Aspose.OMR.Model.RecognitionResult result, int threshold, bool recalibrate)
    {
        // Iterates over a ToList snapshot of the groups in the result rather than the live
        // collection.
        foreach (BubbleGroup group in result.OmrElements.Where(element => element is BubbleGroup).ToList())
        {
            var bubbles = group.drg().ToArray();
            // A negative dpx() makes the group fall back to the caller's threshold. For example,
            // dpx() of -1 with threshold 60 gives 60, while dpx() of 40 gives 40.
            var groupThreshold = group.dpx() >= 0 ? group.dpx() : threshold;

            if (recalibrate)
            {
                BubbleStateHelper.dps(bubbles);
                calibrator.euq(bubbles);
                RecognizeBubbles(bubbles, groupThreshold);
                BubbleStateHelper.dpr(bubbles);
            }
            else
            {
                // Without recalibration, the existing calibration is kept and the bubbles are only
                // compared against the threshold again.
                ThresholdBubbles(bubbles, groupThreshold);
            }
        }
    }

    internal override void Recognize(ref Aspose.OMR.Model.RecognitionResult result, int threshold)
    {
        foreach (FieldElement field in Page.Elements.Where(element => element is FieldElement).ToList())
        {
            if (!ProcessingLimit.feh() && Matcher.ghe > ProcessingLimit.fdw)
                return;

            var bubbles = Matcher.ghl(field.gsm, field.gsl, field.gsk, field.Name, TransformVector, -1).ToArray();
            calibrator.euq(bubbles.ToArray());
            RecognizeBubbles(bubbles, field.gsn);
            BubbleStateHelper.dpr(bubbles);
            var group = new BubbleGroup(bubbles.ToList(), field.Name, field.gsn);
            result.OmrElements.Add(group);

            // Counted for every field, whether or not any of its bubbles are filled.
            Matcher.ghe++;
        }
    }
}
