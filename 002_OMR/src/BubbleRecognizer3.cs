using System.Collections.Generic;
using Aspose.OMR;
using Aspose.OMR.Model;
using Aspose.OMR.Model.Elementary;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;


using Point = Aspose.OMR.Model.Elementary.Point;

/// <summary>
/// Reads bubble grids on a page and raises events for each bubble and each finished question.
/// </summary>
internal sealed class BubbleRecognizer3 : BaseRecognizer, IRecognizer, IBubbleExtractor
{
    public BubbleRecognizer3(OmrPage omrPage, TemplateMatcher matcher, PooledByteMatrix data, double[] vector, double pageScale, Aspose.OMR.Images.IImage pageImage) : base(omrPage, matcher, pageImage, vector)
    {
        imageData = data;
        scale = pageScale;
        // pageScale must be nonzero, or the inverse becomes infinity.
        inverseScale = 1 / pageScale;
    }

    internal override bool CanExtract(IOmrElement element)
    {
        return element is QuestionResult;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is BubbleSheetElement;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element)
    {
        // Elements other than QuestionResult yield no bubbles.
        if (!(element is QuestionResult qs))
        {
            yield break;
        }
        foreach (var i in qs.BubbleGrid)
        {
            if (i == null)
            {
                continue;
            }
            foreach (var j in i)
            {
                if (j != null)
                {
                    yield return j;
                }
            }
        }
    }

    internal override void Recalculate(ref RecognitionResult recognitionResult, int threshold, bool isForExtract)
    {
        if (isForExtract)
        {
            // On the extract path the stored boxes are in page units. They are scaled up to sample
            // the image and then scaled back, so results stay in page units.
            DoActionForBubblesInElements(recognitionResult.OmrElements, bubble =>
            {
                bubble.ScaleBoundingBox(scale);
                bubble.ApplyImageData(imageData);
                bubble.ApplyThreshold(threshold);
                bubble.ScaleBoundingBox(inverseScale);

                return true;
            });
        }
        else
        {
            // Otherwise only the threshold is reapplied to the fill values already measured.
            DoActionForBubblesInElements(recognitionResult.OmrElements, bubble =>
            {
                bubble.ApplyThreshold(threshold);

                return true;
            });
        }
    }

    internal override void Recognize(ref RecognitionResult recognitionResult, int threshold)
    {
        foreach (var omrElement in Page.Elements)
        {
            if (!(omrElement is BubbleSheetElement bl))
            {
                continue;
            }

            // Without a valid license, recognition stops once the match count passes the allowed
            // retries, and the remaining elements are skipped.
            if (!LicenseChecker.IsValid() && Matcher.MatchCount > LicenseChecker.DefaultRetries)
            {
                return;
            }

            Matcher.MatchCount++;

            var resultBl = new QuestionResult(PdfFormFiller.DescribeElement(bl))
            {
                QuestionName = bl.Name,
                BubbleGrid = new Bubble[bl.Bubbles.Length][]
            };

            // Creates question stuff.
            for (var k = 0; k < bl.Bubbles.Length; k++)
            {
                if (bl.Bubbles[k] == null)
                {
                    continue;
                }

                // A null row in the layout leaves a null row in the result, and the same holds for
                // null cells.
                resultBl.BubbleGrid[k] = new Bubble[bl.Bubbles[k].Length];

                for (var l = 0; l < bl.Bubbles[k].Length; l++)
                {
                    if (bl.Bubbles[k][l] == null)
                    {
                        continue;
                    }

                    var curBubble = Bubble.CreateTransform(bl.Bubbles[k][l], bl.BubbleWidth, bl.BubbleHeight, bl.Name,
                        TransformVector);

                    curBubble.ApplyImageData(imageData);
                    curBubble.ApplyThreshold(threshold);
                    // A bubble is sampled at image scale and then shrunk to page units before it
                    // is stored or reported.
                    curBubble.ScaleBoundingBox(inverseScale);

                    resultBl.BubbleGrid[k][l] = curBubble;

                    bubbleRecognized?.Invoke(PdfFormFiller.CellRectangle(bl.Bubbles[k][l], bl.BubbleWidth, bl.BubbleHeight), PdfFormFiller.DescribeCell(bl.Bubbles[k][l]));

                    // The handler gets the bubble by reference and may replace the stored bubble.
                    bubbleProcessed?.Invoke(ref curBubble);
                }
            }

            questionCompleted?.Invoke(bl.Name);

            recognitionResult.OmrElements.Add(resultBl);
        }
    }

    private void DoActionForBubblesInElements(List<IOmrElement> elements, System.Func<Bubble, bool> changeAction)
    {
        if (elements == null)
        {
            return;
        }

        foreach (IOmrElement elementSet in elements)
        {
            if (!(elementSet is QuestionResult qs) || qs.BubbleGrid == null)
            {
                continue;
            }
            for (var k = 0; k < qs.BubbleGrid.Length; k++)
            {
                if (qs.BubbleGrid[k] == null)
                {
                    continue;
                }
                for (var l = 0; l < qs.BubbleGrid[k].Length; l++)
                {
                    if (qs.BubbleGrid[k][l] == null)
                    {
                        continue;
                    }
                    changeAction(qs.BubbleGrid[k][l]);
                }
            }
        }
    }

    #region Events

    private event BubbleRecognizedHandler bubbleRecognized;

    private event BubbleAdjustHandler bubbleProcessed;

    private event QuestionCompletedHandler questionCompleted;

    public void AddBubbleRecognizedHandler(BubbleRecognizedHandler handler)
    {
        bubbleRecognized += handler;
    }

    public void RemoveBubbleRecognizedHandler(BubbleRecognizedHandler handler)
    {
        bubbleRecognized -= handler;
    }

    public void AddBubbleProcessedHandler(BubbleAdjustHandler handler)
    {
        bubbleProcessed += handler;
    }

    public void RemoveBubbleProcessedHandler(BubbleAdjustHandler handler)
    {
        bubbleProcessed -= handler;
    }

    public void AddQuestionCompletedHandler(QuestionCompletedHandler handler)
    {
        questionCompleted += handler;
    }

    public void RemoveQuestionCompletedHandler(QuestionCompletedHandler handler)
    {
        questionCompleted -= handler;
    }

    #endregion

    #region Private members

    private PooledByteMatrix imageData;

    private double scale;

    private double inverseScale;

    #endregion
}
