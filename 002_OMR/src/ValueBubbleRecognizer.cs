/*
 * Recognizes TargetValueEntry elements, each naming through Target a question already present in
 * the result. For each entry it samples and thresholds its own bubbles with the global threshold.
 * If any of them is filled, it rewrites the target BubbleQuestion: every bubble gets the entry's
 * Value and only the first is marked filled. The target must already be in result.OmrElements, so
 * this pass has to follow the recognizers that add it; otherwise configuration fails with an
 * exception. It contributes no bubbles of its own to extraction.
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
using Aspose.OMR.Recognition.Recognizers.Elements;
using Environment = System.Environment;

#endregion

internal sealed class ValueBubbleRecognizer : BaseRecognizer, IRecognizer
{
    private readonly PooledByteMatrix TemplateImage;
    private readonly double ScalingFactor;
    private BubbleRecognizedHandler BubbleImageExtracted;
    private BubbleAdjustHandler BubbleRecognized;

    public ValueBubbleRecognizer(OmrPage page, TemplateMatcher matcher, PooledByteMatrix scanImg, double[] transformVector,
        double scale, IImage tempImage) : base(page, matcher, tempImage, transformVector)
    {
        TemplateImage = scanImg;
        // Inverse scale, used to bring bubble boxes from scan coordinates back to stored ones.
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

    internal override bool CanExtract(IOmrElement element)
    {
        return false;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is TargetValueEntry;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement omrElement)
    {
        yield break;
    }

    /// <summary>
    /// omrTemplate is ignored: Recalculate re-samples pixel data exactly as Recognize does.
    /// </summary>
    internal override void Recalculate(ref RecognitionResult result, int globalThreshold, bool omrTemplate)
    {
        CalculateRecursively(Page.Elements, ref result, globalThreshold);
    }

    internal override void Recognize(ref RecognitionResult result, int globalThreshold)
    {
        CalculateRecursively(Page.Elements, ref result, globalThreshold);
    }

    /// <summary>
    /// Walks the given elements in one flat pass and skips anything that is not a TargetValueEntry
    /// with bubbles.
    /// </summary>
    private void CalculateRecursively(IEnumerable<OmrElement> elements, ref RecognitionResult result,
        int globalThreshold)
    {
        foreach (var element in elements)
        {
            var multipleElement = element as TargetValueEntry;
            if (multipleElement is null || multipleElement.Bubbles is null)
            {
                continue;
            }

            // Returning ends the pass; entries already handled keep their changes to the result.
            if (!LicenseChecker.IsValid() && Matcher.MatchCount > LicenseChecker.DefaultRetries)
            {
                return;
            }

            Matcher.MatchCount++;

            // Matching is case-insensitive and culture-invariant ("Q1" matches "q1"), and the
            // first match wins.
            var resultElement = result.OmrElements.FirstOrDefault(o => multipleElement.Target.Equals(o.QuestionName,
                StringComparison.InvariantCultureIgnoreCase));
            if (resultElement is null)
            {
                throw new InvalidConfigurationException(StringResolver.Lookup(-1098469729) + multipleElement.Target);
            }

            var isPieceOfAChosenChoice = false;
            foreach (var bubble in multipleElement.Bubbles)
            {
                var currentResult = Bubble.CreateTransform(bubble, multipleElement.BubbleWidth,
                    multipleElement.BubbleHeight,
                    multipleElement.Name,
                    TransformVector, -1);

                currentResult.ApplyImageData(TemplateImage);
                // Only the global threshold applies here; entries have no per-element fallback.
                currentResult.ApplyThreshold(globalThreshold);
                currentResult.ScaleBoundingBox(ScalingFactor);

                BubbleImageExtracted?.Invoke(
                    PdfFormFiller.CellRectangle(bubble, multipleElement.BubbleWidth, multipleElement.BubbleHeight),
                    PdfFormFiller.DescribeCell(bubble));
                BubbleRecognized?.Invoke(ref currentResult);

                // Any single filled bubble makes the flag true; later empty ones cannot reset it.
                isPieceOfAChosenChoice |= currentResult.IsFilled;
            }

            // Example: a target with four bubbles and entry Value "7" ends with all four holding
            // "7" and only the first filled. A target that is not a BubbleQuestion is left
            // unchanged, and an empty bubble list makes First() throw.
            if (isPieceOfAChosenChoice && resultElement is BubbleQuestion multipleBubble)
            {
                // smart guessing
                multipleBubble.GetBubbles().ForEach(box =>
                {
                    box.Value = multipleElement.Value;
                    box.IsFilled = false;
                });
                multipleBubble.GetBubbles().First().IsFilled = true;
            }
        }
    }

    /// <summary>
    /// Compare-exchange retry loop, so concurrent handler registration is not lost.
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
