/*
 * Decides which bubble-field elements on a page count as marked, then hands each field on as an
 * image crop and an event. Recognize makes three passes over the page's bubble fields. First it
 * flags fields that have no bubbles of their own when the owner engine reports a filled ☒ bubble
 * under the same name. Next it reads the bubbles of every other field against the image data and
 * threshold. Last it clips each flagged field into result.Images and raises ElementProcessed for
 * every field.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR;
using Aspose.OMR.Images;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using BaseRecognizer = Aspose.OMR.Recognition.Recognizers.Elements.BaseRecognizer;

internal sealed class BubbleFieldRecognizer2 : BaseRecognizer, IRecognizer, CompletedRecognizer
{
	internal RecognitionEngine owner;

	private string outputPath;

	private Bitmap recognizedImage;

	private PooledByteMatrix imageData;

	private double resolution;

	private double inverseResolution;

	/// <summary>
	/// Value that a bubble from the owner engine must carry before it can flag a bubble-less field
	/// of the same question name.
	/// </summary>
	private readonly string filledMark = "☒";

	public event BubbleRecognizedHandler RegionRecognized;

	public event BubbleRecognizedHandler BubbleExtracted;

	public event ElementCallback ElementProcessed;

	public event BubbleAdjustHandler BubbleEvaluated;

	public BubbleFieldRecognizer2(RecognitionEngine plugin, Bitmap recognizedImage, string outPath, OmrPage page, TemplateMatcher matcher, PooledByteMatrix imageData, double[] transformVector, double resolutionB, IImage grayImage)
		: base(page, matcher, grayImage, transformVector)
	{
		this.imageData = imageData;
		outputPath = outPath;
		this.recognizedImage = recognizedImage;
		owner = plugin;
		resolution = resolutionB;
		// Cached reciprocal of the resolution, for example 300 gives about 0.00333; a resolution
		// of 0 yields infinity, not an exception.
		inverseResolution = 1.0 / resolutionB;
	}

	internal override bool CanRecognize(OmrElement element)
	{
		return element is BubbleFieldElement;
	}

	internal override bool CanExtract(IOmrElement element)
	{
		return false;
	}

	internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement element)
	{
		yield break;
	}

	internal override void Recalculate(ref RecognitionResult result, int threshold, bool randomPlaceHolder)
	{
	}

	internal override void Recognize(ref RecognitionResult result, int threshold)
	{
		// A lazy query, so each of the three loops below enumerates Page.Elements again.
		var bubbleFields = Page.Elements.Where((OmrElement element) => element is BubbleFieldElement);
		foreach (Bubble bubble in owner.ExtractBubbles(result))
		{
			if (bubble == null || !bubble.IsFilled || !(bubble.Value == filledMark))
			{
				continue;
			}
			foreach (BubbleFieldElement item in bubbleFields)
			{
				if (!(item.Name != bubble.QuestionName))
				{
					if (item.Bubbles == null || item.Bubbles.Count == 0)
					{
						item.Required = true;
					}
				}
			}
		}
		foreach (BubbleFieldElement item2 in bubbleFields)
		{
			RegionRecognized?.Invoke(item2.GetRect(), PdfFormFiller.DescribeElement((OmrElement)item2));
			// Fields flagged in the first pass keep their flag; fields without bubbles are left
			// unflagged here.
			if (item2.Required || item2.Bubbles == null || item2.Bubbles.Count == 0)
			{
				continue;
			}
			bool flag = false;
			for (int i = 0; i < item2.Bubbles.Count; i++)
			{
				Bubble bubble = Bubble.CreateTransform(item2.Bubbles[i], item2.BubbleWidth, item2.BubbleHeight, item2.Name, TransformVector, -1);
				bubble.ApplyImageData(imageData);
				bubble.ApplyThreshold(threshold);
				BubbleExtracted?.Invoke(PdfFormFiller.CellRectangle(item2.Bubbles[i], item2.BubbleWidth, item2.BubbleHeight), PdfFormFiller.DescribeCell(item2.Bubbles[i]));
				// The bubble is passed by reference, so a handler can change IsFilled before the
				// next line reads it.
				BubbleEvaluated?.Invoke(ref bubble);
				// A field is flagged when at least one of its bubbles ends up filled.
				flag = flag || bubble.IsFilled;
			}
			item2.Required = flag;
		}
		foreach (BubbleFieldElement item3 in bubbleFields)
		{
			if (!LicenseChecker.IsValid() && Matcher.MatchCount > LicenseChecker.DefaultRetries)
			{
				return;
			}
			// The counter rises once per field visited, whether or not that field is flagged.
			Matcher.MatchCount++;
			if (item3.Required)
			{
				Rectangle rectangle = new Rectangle(new Point(item3.Left, item3.Top), new Size(item3.Width, item3.Height));
				Bitmap bitmap = recognizedImage.Clone(rectangle, recognizedImage.PixelFormat);
				// The tag links the crop to its field: output path, underscore, field name.
				bitmap.Tag = outputPath + "_" + item3.Name;
				if (result.Images == null)
				{
					result.Images = new List<Bitmap>();
				}
				result.Images.Add(bitmap);
			}
			// Raised for flagged and unflagged fields alike, after any crop has been added.
			ElementProcessed?.Invoke(item3, ref result);
		}
	}
}
