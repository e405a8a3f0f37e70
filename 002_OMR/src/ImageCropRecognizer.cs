/*
 * Crops the image regions of selected image fields and adds them to the recognition result. A
 * field without its own bubbles is selected when a filled bubble already in the result has a Value
 * equal to imageMarker and a question name equal to the field name. A field with its own bubbles
 * is selected when any of them is filled after matching, calibration and thresholding. Selected
 * fields' rectangles are cut from the source bitmap and tagged with the image name and the field
 * name. Recalculate does nothing, so crops come only from Recognize.
 */
using System.Linq;

internal sealed class ImageCropRecognizer : Aspose.OMR.Recognition.Recognizers.Elements.BaseRecognizer
{
	internal BubbleResultReader bubbleReader;
	private string imageName;
	private System.Drawing.Bitmap sourceImage;
	private BubbleCalibrator calibrator;

	/// <summary>
	/// Bubble value that marks an image field as selected in the first pass of Recognize.
	/// </summary>
	private readonly string imageMarker = StringDecoder.ces(-2142205740);

	public ImageCropRecognizer(BubbleResultReader reader, ImageSource imageSource, string name, Aspose.OMR.OMRFile.OmrPage page, Aspose.OMR.TemplateMatcher matcher, BubbleCalibrator bubbleCalibrator, double[] vector) 
		: base(page, matcher, bubbleCalibrator, vector)
	{
		calibrator = bubbleCalibrator;
		imageName = name;
		sourceImage = imageSource.chn;
		bubbleReader = reader;
	}

	internal override bool CanRecognize(Aspose.OMR.OMRFile.OmrElement element)
	{
		return element is ImageField;
	}

	internal override bool CanExtract(Aspose.OMR.Model.IOmrElement element)
	{
		return false;
	}

	internal override System.Collections.Generic.IEnumerable<Aspose.OMR.Model.Bubble> ExtractBubbles(Aspose.OMR.Model.IOmrElement element)
	{
		yield break;
	}

	internal override void Recalculate(ref Aspose.OMR.Model.RecognitionResult result, int threshold, bool recalibrate)
	{
	}

	internal override void Recognize(ref Aspose.OMR.Model.RecognitionResult result, int threshold)
	{
		// This is a deferred query, so it is evaluated again over Page.Elements in each of the
		// three loops below.
		var imageFields = Page.Elements.Where((global::Aspose.OMR.OMRFile.OmrElement element) => 
			element is ImageField);
		var bubbles = bubbleReader.gmx(result);
		
		foreach (var bubble in bubbles)
		{
			if (!bubble.IsFilled || bubble.Value != imageMarker)
				continue;
			
			foreach (ImageField field in imageFields)
			{
				if (field.Name == bubble.QuestionName && (field.grv == null || field.grv.Count == 0))
					field.grx = true;
			}
		}

		foreach (ImageField field in imageFields)
		{
			// Fields already flagged by the first pass are not matched against their own bubbles.
			if (field.grx)
				continue;
			
			if (field.grv != null && field.grv.Count != 0)
			{
				var array = Matcher.ghl(field.grv, field.gru, field.grt, field.Name, TransformVector, -1).ToArray();
				calibrator.euq(array.ToArray());
				RecognizeBubbles(array, threshold);
				field.grx = field.grx || array.Any((global::Aspose.OMR.Model.Bubble fieldBubble) => fieldBubble.IsFilled);
			}
		}
		
		foreach (ImageField field in imageFields)
		{
			if (field.grx)
			{
				var rect = new System.Drawing.Rectangle(new System.Drawing.Point(field.Left, field.Top), new System.Drawing.Size(field.Width, field.Height));
				var bitmap = CropImage(sourceImage, rect);
				bitmap.Tag = imageName + StringDecoder.ces(-2142186638) + field.Name;
				// The image list is created on first use and then appended to, so any images
				// already in the result are kept.
				result.Images ??= new System.Collections.Generic.List<System.Drawing.Bitmap>();
				result.Images.Add(bitmap);
			}
		}
	}

	/// <summary>
	/// Copies the area from the source image into a new bitmap of the area's size, drawn at the
	/// origin in pixel units. The Graphics object is disposed on return, but the returned bitmap
	/// belongs to the caller.
	/// </summary>
	private System.Drawing.Bitmap CropImage(System.Drawing.Bitmap image, System.Drawing.Rectangle area)
	{
		var bitmap = new System.Drawing.Bitmap(area.Width, area.Height);
		using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
		{
			graphics.DrawImage(image, 0, 0, area, System.Drawing.GraphicsUnit.Pixel);
			return bitmap;
		}
	}
}
