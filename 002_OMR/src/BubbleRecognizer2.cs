/*
 * Turns each element group on a template page into a recognized question, with each bubble group
 * becoming an option. Each bubble is placed from its template position, sampled from the stored
 * image, thresholded, then shrunk by the inverse scale factor. Recognize builds these questions
 * and raises per-bubble and per-question events. Recalculate later rethresholds the same stored
 * bubbles and can resample the image first. ExtractBubbles walks a finished question's options and
 * yields their bubbles in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Images;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class BubbleRecognizer2 : BaseRecognizer, IRecognizer, IBubbleExtractor
{
    private PooledByteMatrix imageData;
    private double scaleFactor;
    private double inverseScaleFactor;

    public BubbleRecognizer2(OmrPage page, TemplateMatcher templatematcher, PooledByteMatrix source, double[] transformVector, double threshold, IImage image)
        : base(page, templatematcher, image, transformVector)
    {
        imageData = source;
        // The constructor argument named threshold is kept as a scale factor together with its
        // reciprocal. A value of 2 gives 0.5.
        scaleFactor = threshold;
        inverseScaleFactor = 1.0 / threshold;
    }

    #region - Events -

    /// <summary>
    /// These events are private and are reached only through the Add and Remove methods below.
    /// </summary>
    private event BubbleRecognizedHandler BubbleRecognized;

    private event BubbleAdjustHandler BubbleThresholded;

    private event QuestionCompletedHandler QuestionCompleted;

    public void AddBubbleRecognizedHandler(BubbleRecognizedHandler handler)
    {
        BubbleRecognized += handler;
    }

    public void RemoveBubbleRecognizedHandler(BubbleRecognizedHandler handler)
    {
        BubbleRecognized -= handler;
    }

    public void AddBubbleThresholdedHandler(BubbleAdjustHandler handler)
    {
        BubbleThresholded += handler;
    }

    public void RemoveBubbleThresholdedHandler(BubbleAdjustHandler handler)
    {
        BubbleThresholded -= handler;
    }

    public void AddElementRecognizedHandler(QuestionCompletedHandler handler)
    {
        QuestionCompleted += handler;
    }

    public void RemoveElementRecognizedHandler(QuestionCompletedHandler handler)
    {
        QuestionCompleted -= handler;
    }

    #endregion

    #region - Internal Methods -

    internal override bool CanExtract(IOmrElement source)
    {
        return source is Question2;
    }

    internal override bool CanRecognize(OmrElement e)
    {
        return e is ElementGroup;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement source)
    {
        Question2 question = source as Question2;
        if (question == null)
        {
            // A source that is not a Question2 yields an empty sequence rather than throwing.
            yield break;
        }
        foreach (BubbleQuestion option in question.GetOptions())
        {
            foreach (Bubble bubble in option.GetBubbles())
            {
                yield return bubble;
            }
        }
    }

    internal override void Recalculate(ref RecognitionResult result, int threshold, bool reloadImage)
    {
        if (reloadImage)
        {
            // Stored boxes are at the reduced size, so each is enlarged back to image scale before
            // resampling. After thresholding it is reduced again. With factor 2, a box 10 wide
            // becomes 20, then 10.
            ForEachBubble(result.OmrElements, bubble =>
            {
                bubble.ScaleBoundingBox(scaleFactor);
                bubble.ApplyImageData(imageData);
                bubble.ApplyThreshold(threshold);
                bubble.ScaleBoundingBox(inverseScaleFactor);
                return true;
            });
            // This path returns before the sort below, so element order stays as it was.
            return;
        }
        // Without a reload, only the new threshold is applied to the data sampled earlier.
        ForEachBubble(result.OmrElements, bubble =>
        {
            bubble.ApplyThreshold(threshold);
            return true;
        });
        result.OmrElements = RecognitionMapper.SortElements(result.OmrElements).ToList();
    }

    internal override void Recognize(ref RecognitionResult results, int threshold)
    {
        foreach (OmrElement element in Page.Elements)
        {
            ElementGroup series = element as ElementGroup;
            if (series != null)
            {
                // MatchCount lives on the shared matcher and grows once per group, so the limit
                // counts across calls. Returning here also skips the final sort.
                if (!LicenseChecker.IsValid() && Matcher.MatchCount > LicenseChecker.DefaultRetries)
                {
                    return;
                }
                ++Matcher.MatchCount;
                Question2 answerGroup = new Question2(PdfFormFiller.DescribeElement(element), series.Name, series.Elements.Count);
                for (int o = 0; o < series.Elements.Count; ++o)
                {
                    if (series.Elements[o] != null)
                    {
                        BubbleGroup answerOption = series.Elements[o] as BubbleGroup;
                        if (answerOption != null && answerOption.Bubbles != null)
                        {
                            List<Bubble> bubbles = new List<Bubble>(answerOption.Bubbles.Count);
                            answerGroup.GetOptions().Add(
                                new BubbleQuestion(PdfFormFiller.DescribeElement(answerOption), bubbles, answerOption.Name, true));
                            for (int num = 0; num < answerOption.Bubbles.Count; ++num)
                            {
                                if (answerOption.Bubbles[num] != null)
                                {
                                    // Built at image scale for sampling, then reduced so the box
                                    // is stored at the size Recalculate expects.
                                    Bubble bubble = Bubble.CreateTransform(
                                        answerOption.Bubbles[num], answerOption.BubbleWidth, answerOption.BubbleHeight,
                                        answerOption.Name, TransformVector, -1);
                                    bubble.ApplyImageData(imageData);
                                    bubble.ApplyThreshold(threshold);
                                    bubble.ScaleBoundingBox(inverseScaleFactor);
                                    bubbles.Add(bubble);
                                    // Handlers receive the template cell rectangle and
                                    // description, not the transformed bubble.
                                    BubbleRecognized?.Invoke(PdfFormFiller.CellRectangle(answerOption.Bubbles[num],
                                        answerOption.BubbleWidth, answerOption.BubbleHeight), PdfFormFiller.DescribeCell(answerOption.Bubbles[num]));
                                    // The bubble is passed by ref, but it was already added to the
                                    // list. A handler that replaces it does not change the stored
                                    // entry.
                                    BubbleThresholded?.Invoke(ref bubble);
                                }
                            }
                        }
                    }
                }
                // Raised once per group, even when no bubbles were added.
                QuestionCompleted?.Invoke(series.Name);
                results.OmrElements.Add(answerGroup);
            }
        }
        results.OmrElements = RecognitionMapper.SortElements(results.OmrElements).ToList();
    }

    #endregion

    #region - Private Methods -

    /// <summary>
    /// Applies the function to every non-null bubble of every Question2 and ignores its result.
    /// Null lists, other element types and null options are skipped.
    /// </summary>
    private void ForEachBubble(List<IOmrElement> elements, Func<Bubble, bool> function)
    {
        if (elements == null)
        {
            return;
        }
        foreach (IOmrElement element in elements)
        {
            Question2 answerGroup = element as Question2;
            if (answerGroup == null || answerGroup.GetOptions() == null)
            {
                continue;
            }
            for (int i = 0; i < answerGroup.GetOptions().Count; ++i)
            {
                if (answerGroup.GetOptions()[i] != null)
                {
                    BubbleQuestion answerGroupElement = answerGroup.GetOptions()[i];
                    if (answerGroupElement != null && answerGroupElement.GetBubbles() != null)
                    {
                        for (int j = 0; j < answerGroupElement.GetBubbles().Count; ++j)
                        {
                            if (answerGroupElement.GetBubbles()[j] != null)
                            {
                                function(answerGroupElement.GetBubbles()[j]);
                            }
                        }
                    }
                }
            }
        }

    }

    #endregion

}
