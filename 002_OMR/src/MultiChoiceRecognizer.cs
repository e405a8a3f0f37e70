/*
 * Recognizes bubble groups on an OMR page and can later re-threshold the results. Recognize visits
 * every BubbleGroup that has bubbles and is not a TargetValueEntry. For each one it builds a
 * Bubble per template position, samples it from the scan, thresholds it, scales its box and
 * collects the bubbles into a BubbleQuestion that it appends to the result. Recalculate walks
 * those BubbleQuestion results again, finds each one's page element by its description string and
 * re-applies the threshold. Three delegate fields let callers observe each bubble and each
 * finished group. A shared Matcher.MatchCount is bumped once per group.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Aspose.OMR;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Images;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Enums;
using Aspose.OMR.Recognition.Recognizers.Elements;

#endregion

internal sealed class MultiChoiceRecognizer : BaseRecognizer, IRecognizer, IBubbleExtractor
{
    private readonly FormValidationLogic _formValidationLogic;
    private readonly PooledByteMatrix TemplateImage;
    /// <summary>
    /// Holds scale itself; ScalingFactor holds its inverse, so scale 2 gives 2 here and 0.5 there.
    /// </summary>
    private readonly double ScalingFactorOld;
    private readonly double ScalingFactor;
    private BubbleRecognizedHandler BubbleImageExtracted;
    private BubbleAdjustHandler BubbleRecognized;
    private QuestionCompletedHandler CheckboxGroupRecognized;

    /// <summary>
    /// scanImg becomes TemplateImage, the matrix every bubble samples its pixels from.
    /// </summary>
    public MultiChoiceRecognizer(OmrPage page, TemplateMatcher matcher, PooledByteMatrix scanImg, double[] transformVector,
        FormValidationLogic formValidation, double scale, IImage tempImage) : base(page, matcher, tempImage,
        transformVector)
    {
        TemplateImage = scanImg;
        _formValidationLogic = formValidation;
        ScalingFactorOld = scale;
        ScalingFactor = 1d / scale;
    }

    public void AddBubbleVisitedHandler(BubbleRecognizedHandler handler)
    {
        AddHandler(ref BubbleImageExtracted, handler);
    }

    public void RemoveBubbleVisitedHandler(BubbleRecognizedHandler handler)
    {
        RemoveHandler(ref BubbleImageExtracted, handler);
    }

    public void AddBubbleAdjusterHandler(BubbleAdjustHandler handler)
    {
        AddHandler(ref BubbleRecognized, handler);
    }

    public void RemoveBubbleAdjusterHandler(BubbleAdjustHandler handler)
    {
        RemoveHandler(ref BubbleRecognized, handler);
    }

    public void AddGroupFinishedHandler(QuestionCompletedHandler handler)
    {
        AddHandler(ref CheckboxGroupRecognized, handler);
    }

    public void RemoveGroupFinishedHandler(QuestionCompletedHandler handler)
    {
        RemoveHandler(ref CheckboxGroupRecognized, handler);
    }

    internal override bool CanExtract(IOmrElement element)
    {
        return element is BubbleQuestion;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is BubbleGroup;
    }

    /// <summary>
    /// Lazy iterator: any element other than a BubbleQuestion yields an empty sequence rather than
    /// an error.
    /// </summary>
    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement omrElement)
    {
        if (omrElement is BubbleQuestion area)
        {
            foreach (var bubble in area.GetBubbles())
            {
                yield return bubble;
            }
        }
    }

    /// <summary>
    /// With omrTemplate set, bubbles re-read pixel data before thresholding; otherwise only their
    /// stored data is re-thresholded.
    /// </summary>
    internal override void Recalculate(ref RecognitionResult result, int globalThreshold, bool omrTemplate)
    {
        if (omrTemplate)
        {
            RecognizeElements(result.OmrElements, (x, threshold) => ApplyImageDataAndThreshold(x, threshold, globalThreshold));
        }
        else
        {
            RecognizeElements(result.OmrElements, (x, threshold) => ApplyThreshold(x, threshold, globalThreshold));
        }
    }

    internal override void Recognize(ref RecognitionResult result, int globalThreshold)
    {
        foreach (var element in Page.Elements)
        {
            if (element is BubbleGroup omrCheckboxGroup && omrCheckboxGroup.Bubbles != null &&
                element is not TargetValueEntry)
            {
                // Returning here ends the whole pass, not just this group; groups already appended
                // stay in the result.
                if (!LicenseChecker.IsValid() && Matcher.MatchCount > LicenseChecker.DefaultRetries)
                {
                    return;
                }

                Matcher.MatchCount++;

                // A group threshold of zero or less falls back to the global one, e.g. group 0 and
                // global 60 give 60.
                var threshold = omrCheckboxGroup.Threshold > 0
                    ? omrCheckboxGroup.Threshold
                    : globalThreshold;

                var bubbles = new List<Bubble>(omrCheckboxGroup.Bubbles.Count);
                // The question is keyed by DescribeElement of the source group; RecognizeElements
                // later uses the same string to find the group again.
                var rectangleArea = new BubbleQuestion(PdfFormFiller.DescribeElement((OmrElement) omrCheckboxGroup), bubbles,
                    omrCheckboxGroup.Name, false);
                for (var i = 0; i < omrCheckboxGroup.Bubbles.Count; i++)
                {
                    var currentResult = Bubble.CreateTransform(omrCheckboxGroup.Bubbles[i], omrCheckboxGroup.BubbleWidth,
                        omrCheckboxGroup.BubbleHeight,
                        omrCheckboxGroup.Name,
                        TransformVector, -1);

                    // Pixels are sampled and thresholded in scan coordinates first, and only then
                    // is the box scaled by 1/scale for the stored result.
                    currentResult.ApplyImageData(TemplateImage);
                    currentResult.ApplyThreshold(threshold);
                    currentResult.ScaleBoundingBox(ScalingFactor);

                    rectangleArea.GetBubbles().Add(currentResult);

                    // Visit handlers get the untransformed template rectangle and cell
                    // description, not the transformed bubble.
                    BubbleImageExtracted?.Invoke(
                        PdfFormFiller.CellRectangle(omrCheckboxGroup.Bubbles[i], omrCheckboxGroup.BubbleWidth,
                            omrCheckboxGroup.BubbleHeight),
                        PdfFormFiller.DescribeCell(omrCheckboxGroup.Bubbles[i]));
                    // The bubble is passed by ref, so an adjuster handler can replace the local
                    // reference.
                    BubbleRecognized?.Invoke(ref currentResult);
                }

                // Fires after all bubbles are processed, before the question is added and before
                // single-choice validation.
                CheckboxGroupRecognized?.Invoke(omrCheckboxGroup.Name);
                result.OmrElements.Add(rectangleArea);

                // For single-choice groups in Exception mode, a second filled bubble throws;
                // pattern [empty, filled, filled] throws at the third bubble. The question has
                // already been added by then.
                if (omrCheckboxGroup.Multiselect is false && _formValidationLogic == FormValidationLogic.Exception)
                {
                    var foundFirst = false;
                    foreach (var ch in rectangleArea.GetBubbles())
                    {
                        if (ch.IsFilled && foundFirst)
                        {
                            throw new MultiselectException(
                                string.Format(MultiselectException.DefaultMessage,
                                    omrCheckboxGroup.Name));
                        }

                        foundFirst = foundFirst || ch.IsFilled;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The bool returned by action is ignored. The group's raw Threshold is passed on, so each
    /// action does its own fallback to the global value.
    /// </summary>
    private void RecognizeElements(List<IOmrElement>? elements, Func<Bubble, int, bool> action)
    {
        if (elements is null)
        {
            return;
        }

        foreach (var result in elements)
        {
            if (result is not BubbleQuestion area || area.GetBubbles() is null)
            {
                continue;
            }

            var targetName = PdfFormFiller.DescribeElement(result);
            // The first page element with an equal description wins; results with no matching
            // BubbleGroup are skipped.
            var element = Page.Elements.FirstOrDefault(o =>
                targetName.Equals(PdfFormFiller.DescribeElement(o)));

            if (element is not BubbleGroup omrCheckboxGroup)
            {
                continue;
            }

            for (var i = 0; i < area.GetBubbles().Count; i++)
            {
                if (area.GetBubbles()[i] is null)
                {
                    continue;
                }

                action(area.GetBubbles()[i], omrCheckboxGroup.Threshold);
            }
        }
    }

    /// <summary>
    /// The box is scaled up by scale before sampling and back down by 1/scale after, so with scale
    /// 2 it goes ×2 then ×0.5 and ends where it started.
    /// </summary>
    private bool ApplyImageDataAndThreshold(Bubble bubb, int groupThreshold, int globalThreshold)
    {
        var threshold = groupThreshold > 0 ? groupThreshold : globalThreshold;

        bubb.ScaleBoundingBox(ScalingFactorOld);
        bubb.ApplyImageData(TemplateImage);
        bubb.ApplyThreshold(threshold);
        bubb.ScaleBoundingBox(ScalingFactor);

        return true;
    }

    private bool ApplyThreshold(Bubble bubble, int groupThreshold, int globalThreshold)
    {
        var threshold = groupThreshold > 0 ? groupThreshold : globalThreshold;
        bubble.ApplyThreshold(threshold);
        return true;
    }

    /// <summary>
    /// Lock-free add: combines with the last seen value and retries if another thread changed the
    /// field in between, so no concurrent registration is lost.
    /// </summary>
    private static void AddHandler<T>(ref T field, T handler) where T : Delegate
    {
        var current = field;
        T previous;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref field, (T) Delegate.Combine(previous, handler), previous);
        } while (!ReferenceEquals(current, previous));
    }

    /// <summary>
    /// Same retry loop as AddHandler, removing instead of combining.
    /// </summary>
    private static void RemoveHandler<T>(ref T field, T handler) where T : Delegate
    {
        var current = field;
        T previous;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref field, (T) Delegate.Remove(previous, handler), previous);
        } while (!ReferenceEquals(current, previous));
    }
}
