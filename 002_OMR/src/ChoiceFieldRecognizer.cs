/*
 * Recognizes choice fields on a page and writes what they select into question elements that are
 * already in the recognition result. For each ChoiceField it locates bubbles through the matcher,
 * then calibrates and thresholds them. When any bubble is filled, it counts the field on
 * Matcher.ghe. If the question is a nested group, it also overwrites every bubble's Value with
 * choice.grg and leaves only the first one filled. Recognize and Recalculate run the same pass,
 * and this recognizer offers no bubbles for extraction.
 */
using System.Linq;

internal sealed class ChoiceFieldRecognizer : Aspose.OMR.Recognition.Recognizers.Elements.BaseRecognizer
{
    private BubbleCalibrator calibrator;
    public ChoiceFieldRecognizer(Aspose.OMR.OMRFile.OmrPage page, Aspose.OMR.TemplateMatcher matcher, BubbleCalibrator bubbleCalibrator, double[] vector) : base(page, matcher, bubbleCalibrator, vector)
    {
        calibrator = bubbleCalibrator;
    }

    internal override bool CanExtract(Aspose.OMR.Model.IOmrElement element)
    {
        return false;
    }

    internal override bool CanRecognize(Aspose.OMR.OMRFile.OmrElement element)
    {
        return element is ChoiceField;
    }

    internal override System.Collections.Generic.IEnumerable<Aspose.OMR.Model.Bubble> ExtractBubbles(Aspose.OMR.Model.IOmrElement element)
    {
        yield break;
    }

    /// <summary>
    /// The recalibrate flag is ignored, so a recalculation repeats the full recognition with the
    /// new threshold.
    /// </summary>
    internal override void Recalculate(ref Aspose.OMR.Model.RecognitionResult result, int threshold, bool recalibrate)
    {
        RecognizeChoices(Page.Elements, ref result, threshold);
    }

    internal override void Recognize(ref Aspose.OMR.Model.RecognitionResult result, int threshold)
    {
        RecognizeChoices(Page.Elements, ref result, threshold);
    }

    private void RecognizeChoices(System.Collections.Generic.IEnumerable<Aspose.OMR.OMRFile.OmrElement> elements, ref Aspose.OMR.Model.RecognitionResult result, int threshold)
    {
        var choiceFields = elements.Where(element => element is ChoiceField);
        foreach (ChoiceField choice in choiceFields)
        {
            // When the limit check fails, the whole pass stops rather than just this field, so any
            // later choice fields stay unprocessed.
            if (!ProcessingLimit.feh() && Matcher.ghe > ProcessingLimit.fdw)
                return;

            // The question must already be in the result, matched by name without regard to case,
            // so the recognizers that produce questions have to run first. A missing question
            // throws, with the name appended to the message.
            var question = result.OmrElements.FirstOrDefault(element => choice.grf.Equals(element.QuestionName, System.StringComparison.OrdinalIgnoreCase));
            if (question == null)
                throw new System.Exception(StringDecoder.ces(-2142186649) + choice.grf);
            
            var list = Matcher.ghl(choice.gtk, choice.gtj, choice.gti, choice.Name, TransformVector, -100);
            var bubbles = list.ToArray();
            calibrator.euq(bubbles);
            RecognizeBubbles(bubbles, threshold);
            BubbleStateHelper.dpr(bubbles);
            if (bubbles.Any(bubble => bubble.IsFilled))
            {
                Matcher.ghe++;
                // Questions of any other type are still counted on Matcher.ghe but are otherwise
                // left unchanged.
                if (question is NestedBubbleGroup nestedGroup)
                {
                    nestedGroup.drg().ForEach((global::Aspose.OMR.Model.Bubble bubble) =>
                    {
                        bubble.Value = choice.grg;
                        bubble.IsFilled = false;
                    });
                    nestedGroup.drg().First().IsFilled = true;
                }
            }
        }
    }
}
