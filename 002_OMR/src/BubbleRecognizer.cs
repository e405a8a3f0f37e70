/*
 * Recognizes marked bubbles on an OMR page. Recognize turns each BubbleSection that has bubbles
 * into a QuestionElement: every bubble is mapped through the transform vector, read from the pixel
 * matrix, thresholded and scaled by inverseScale. Recalculate later runs again over those stored
 * questions to apply a new threshold, and can re-read pixels first. The pixel matrix, scale and
 * inverseScale are shared by both paths, so Recognize must have filled the result before
 * Recalculate is useful.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR;
using Aspose.OMR.Images;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class BubbleRecognizer : BaseRecognizer
{
	private PooledByteMatrix imageData;

	private double scale;

	/// <summary>
	/// Reciprocal of scale, computed once; a zero ht makes it infinite, since the division is done
	/// in double.
	/// </summary>
	private double inverseScale;

	public BubbleRecognizer(OmrPage page, TemplateMatcher matcher, PooledByteMatrix data, double[] transform, double ht, IImage img)
		: base(page, matcher, img, transform)
	{
		imageData = data;
		scale = ht;
		inverseScale = 1.0 / ht;
	}

	internal override bool CanExtract(IOmrElement element)
	{
		return element is QuestionElement;
	}

	internal override bool CanRecognize(OmrElement element)
	{
		return element is BubbleSection;
	}

	internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element)
	{
		QuestionElement question = element as QuestionElement;
		if (question == null)
		{
			yield break;
		}
		foreach (Bubble bubble in question.GetBubbles())
		{
			yield return bubble;
		}
	}

	internal override void Recalculate(ref RecognitionResult recognitionResult, int threshold, bool dpi_detection)
	{
		if (dpi_detection)
		{
			// Stored boxes were left at inverseScale by Recognize, so each one is scaled up before
			// its pixels are read again and scaled back afterwards, which keeps stored coordinates
			// consistent between runs.
			ApplyToBubbles(recognitionResult.OmrElements, delegate(Bubble bubble)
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
			// Without DPI detection the pixel values already held by each bubble are reused, and
			// only the threshold changes.
			ApplyToBubbles(recognitionResult.OmrElements, delegate(Bubble bubble)
			{
				bubble.ApplyThreshold(threshold);
				return true;
			});
		}
	}

	internal override void Recognize(ref RecognitionResult result, int nThreshold)
	{
		foreach (OmrElement element in Page.Elements)
		{
			BubbleSection bubbleSection = element as BubbleSection;
			if (bubbleSection != null && bubbleSection.Bubbles != null)
			{
				// Past the retry limit without a valid license, recognition stops at once, and
				// only the questions already added stay in the result.
				if (!LicenseChecker.IsValid() && Matcher.MatchCount > LicenseChecker.DefaultRetries)
				{
					return;
				}
				Matcher.MatchCount++;
				QuestionElement question = new QuestionElement(PdfFormFiller.DescribeElement((OmrElement)bubbleSection));
				question.QuestionName = bubbleSection.Name;
				// The list is sized to the section's bubble count, but null entries are skipped,
				// so it can end up shorter.
				question.SetBubbles(new List<Bubble>(bubbleSection.Bubbles.Count));
				for (int i = 0; i < bubbleSection.Bubbles.Count; i++)
				{
					if (bubbleSection.Bubbles[i] != null)
					{
						// Each bubble position is mapped through the page transform before pixels
						// are read; the final inverseScale step gives the coordinates that
						// Recalculate expects.
						Bubble bubble = Bubble.CreateTransform(bubbleSection.Bubbles[i], bubbleSection.BubbleWidth, bubbleSection.BubbleHeight, bubbleSection.Name, TransformVector, -1);
						bubble.ApplyImageData(imageData);
						bubble.ApplyThreshold(nThreshold);
						bubble.ScaleBoundingBox(inverseScale);
						question.GetBubbles().Add(bubble);
					}
				}
				result.OmrElements.Add(question);
			}
		}
	}

	/// <summary>
	/// Calls action on each non-null bubble of each QuestionElement and ignores the bool it
	/// returns; a null list does nothing.
	/// </summary>
	private void ApplyToBubbles(List<IOmrElement> elements, Func<Bubble, bool> action)
	{
		if (elements == null)
		{
			return;
		}
		foreach (IOmrElement item in elements)
		{
			QuestionElement question = item as QuestionElement;
			if (question == null || question.GetBubbles() == null)
			{
				// A non-question element or question without bubbles is skipped; the walk goes on.
				continue;
			}
			for (int i = 0; i < question.GetBubbles().Count; i++)
			{
				if (question.GetBubbles()[i] != null)
				{
					action(question.GetBubbles()[i]);
				}
			}
		}
	}
}
