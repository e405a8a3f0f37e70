/*
 * Reads the bubbles of question sheets on a page from a grayscale image and gathers the results
 * per answer sheet and per whole question sheet. Recognize builds one score element for each
 * answer sheet and one for each question sheet, putting the same bubble objects in both. It raises
 * events for each bubble and for each finished group. Recalculate later applies a new threshold to
 * bubbles already in a result, and can re-read pixel data first. The two reciprocal scale factors
 * move boxes between image and result coordinates.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR;
using Aspose.OMR.Images;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class ChoiceRecognizer : BaseRecognizer, IRecognizer, IBubbleExtractor
{
    public event BubbleRecognizedHandler BubbleRecognized;
    public event BubbleAdjustHandler BubbleAdjusting;
    public event QuestionCompletedHandler QuestionCompleted;

    private double _reverseScaleFactor;
    private double _scaleFactor;
    private readonly PooledByteMatrix _grayScaleImage;

    public ChoiceRecognizer(OmrPage omrPage, TemplateMatcher matcher, PooledByteMatrix grayScaleImage, double[] scaleFactor, double scaleFactor2, IImage image)
        : base(omrPage, matcher, image, scaleFactor)
    {
        _grayScaleImage = grayScaleImage;
        _scaleFactor = scaleFactor2;
        // The two factors are reciprocals, so scaling by one and then the other restores a box's
        // size; for example, 2.0 gives 0.5.
        _reverseScaleFactor = 1 / scaleFactor2;
    }

    internal override bool CanExtract(IOmrElement element)
    {
        return element is QuestionScoreElement;
    }

    internal override bool CanRecognize(OmrElement element)
    {
        return element is QuestionSheet;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element)
    {
        if (element is QuestionScoreElement scoreElement)
        {
            foreach (ConfiguredBubble bubble in scoreElement.GetAnswers())
            {
                yield return bubble;
            }
        }
    }

    /// <summary>
    /// If isDefaultMarked is true, each bubble is re-sampled from the image before thresholding.
    /// Otherwise only the threshold is applied again to the data it already holds.
    /// </summary>
    internal override void Recalculate(ref RecognitionResult result, int threshold, bool isDefaultMarked)
    {
        if (isDefaultMarked)
        {
            ForEachPageChoiceBoxResult(result.OmrElements, bubble =>
            {
                // The order matters. The box is scaled into image coordinates before pixels are
                // sampled and scaled back afterwards, so the result keeps its stored coordinates.
                // A bubble from Recognize sits in two score elements and is visited twice, but
                // each pass restores it.
                bubble.ScaleBoundingBox(_scaleFactor);
                bubble.ApplyImageData(_grayScaleImage);
                bubble.ApplyThreshold(threshold);
                bubble.ScaleBoundingBox(_reverseScaleFactor);

                return true;
            });
        }
        else
        {
            ForEachPageChoiceBoxResult(result.OmrElements, bubble =>
            {
                bubble.ApplyThreshold(threshold);
                return true;
            });
        }
    }

    internal override void Recognize(ref RecognitionResult recognitionResult, int threshold)
    {
        foreach (OmrElement element in Page.Elements)
        {
            // The loop skips any element that is not a question sheet, and any question sheet with
            // a null question list.
            if (!(element is QuestionSheet questionSheet) || questionSheet.Questions == null)
            {
                continue;
            }

            QuestionScoreElement result = new QuestionScoreElement(PdfFormFiller.DescribeElement(element), questionSheet.Name + StringResolver.Lookup(-1098469752));
            result.SetAnswers(new List<ConfiguredBubble>());
            // The whole-sheet element gets sort weight 99; the per-answer-sheet elements keep
            // their default.
            result.SortWeight = 99;

            foreach (AnswerSheet2 answerSheet in questionSheet.Questions)
            {
                QuestionScoreElement sheetResult = new QuestionScoreElement(PdfFormFiller.DescribeElement((OmrElement)answerSheet), answerSheet.Name + StringResolver.Lookup(-1098469752));
                sheetResult.SetAnswers(new List<ConfiguredBubble>());

                foreach (Question3 question in answerSheet.ScoreAnswers)
                {
                    // Each question raises the shared matcher's count. Once validation is on and
                    // the count passes the limit, the method returns at once. The current answer
                    // sheet's element and question sheet's element are then never added, while
                    // elements added earlier stay in the result.
                    if (!LicenseChecker.IsValidationDisabled() && Matcher.MatchCount > LicenseChecker.MinimumTolerance)
                    {
                        return;
                    }

                    Matcher.MatchCount++;

                    for (int i = 0; i < question.Bubbles.Count; i++)
                    {
                        if (question.Bubbles[i] == null)
                        {
                            continue;
                        }

                        // The box is built from the config through TransformVector, sampled and
                        // thresholded against the grayscale image, then scaled by the reverse
                        // factor. These are the coordinates that Recalculate scales back up.
                        ConfiguredBubble singleResult = ConfiguredBubble.CreateFromConfig(question.Bubbles[i], question.BubbleWidth, question.BubbleHeight, question.Name, TransformVector);
                        singleResult.ApplyImageData(_grayScaleImage);
                        singleResult.ApplyThreshold(threshold);
                        singleResult.ScaleBoundingBox(_reverseScaleFactor);

                        // The event receives the cell rectangle and description built from the
                        // config bubble, not the scaled result.
                        BubbleRecognized?.Invoke(PdfFormFiller.CellRectangle(question.Bubbles[i], question.BubbleWidth, question.BubbleHeight), PdfFormFiller.DescribeCell(question.Bubbles[i]));

                        if (BubbleAdjusting != null)
                        {
                            // The handler takes a local copy of the reference. Assigning a new
                            // bubble to it is not kept, because singleResult itself is added
                            // below; only changes to the object's own state take effect.
                            Bubble b = singleResult;
                            BubbleAdjusting?.Invoke(ref b);
                        }

                        // The same object goes into both lists, so any later change to it shows in
                        // both elements.
                        sheetResult.GetAnswers().Add(singleResult);
                        result.GetAnswers().Add(singleResult);
                    }
                }

                // QuestionCompleted fires for each answer sheet before that sheet's element is
                // added. The whole question sheet's event follows all of its answer sheets.
                QuestionCompleted?.Invoke(sheetResult.QuestionName);
                recognitionResult.OmrElements.Add(sheetResult);
            }

            QuestionCompleted?.Invoke(result.QuestionName);
            recognitionResult.OmrElements.Add(result);
        }
    }

    /// <summary>
    /// The loop skips a null list, children that are not score elements, null answer lists and null
    /// bubbles. It ignores the action's bool result.
    /// </summary>
    private void ForEachPageChoiceBoxResult(List<IOmrElement> recognitionResultChildren, Func<Bubble, bool> action)
    {
        if (recognitionResultChildren == null)
        {
            return;
        }

        foreach (IOmrElement child in recognitionResultChildren)
        {
            if (!(child is QuestionScoreElement scoreElement) || scoreElement.GetAnswers() == null)
            {
                continue;
            }

            for (int l = 0; l < scoreElement.GetAnswers().Count; l++)
            {
                if (scoreElement.GetAnswers()[l] != null)
                {
                    action(scoreElement.GetAnswers()[l]);
                }
            }
        }
    }
}
