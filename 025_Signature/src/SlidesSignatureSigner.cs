/*
 * Places a pre-rendered text signature image on chosen slides of an Aspose.Slides presentation.
 * Sign reads the image once from the options' cached stream and adds it to each listed slide
 * through signSlide, raising progress per slide. It then disposes the image and clears the
 * options' resources. Anything other than text options on a Presentation document does nothing.
 */
using System.Drawing;
using Aspose.Slides;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SlidesSignatureSigner : SingletonBase<SlidesSignatureSigner>, ISignHandler2
{
	public void Sign(SigningContext signingContext, SignOptions signOptions)
	{
		var slidesSignTextOptions = signOptions as SlidesSignTextOptions;
		var presentation = signingContext.GetDocument() as Presentation;
		if (slidesSignTextOptions != null && presentation != null)
		{
			Image image;
			var slideNumbers = slidesSignTextOptions.GetPageNumbers(presentation.Slides.Count);
			// For percent or millimetre sizes, the crop area is computed against the slide size
			// before the image is read.
			if (slidesSignTextOptions.SizeMeasureType == MeasureType.Percents ||
				slidesSignTextOptions.SizeMeasureType == MeasureType.Millimeters)
			{
				var signatureResizer = new PlacementLayout(slidesSignTextOptions);
				var slideSize = presentation.SlideSize.Size;
				var size = new SizeF(slideSize.Width, slideSize.Height);
				slidesSignTextOptions.SetCropArea(signatureResizer.ComputeRectangle(size));
			}

			try
			{
				image = Image.FromStream(slidesSignTextOptions.GetCachedStream());
				try
				{
					foreach (var num in slideNumbers)
					{
						this.signSlide(presentation, num, image, slidesSignTextOptions);
						signingContext.RaiseProgress();
					}

					// Returning here still runs both finally blocks.
					return;
				}
				finally
				{
					image?.Dispose();
				}
			}
			finally
			{
				// Runs even when reading the image throws.
				slidesSignTextOptions.ClearResources();
			}
		}
	}

	protected void signSlide(Presentation presentation, int slideNumber, Image overlayImage,
		SlidesSignTextOptions signTextOptions)
	{
		var signatureResizer = new PlacementLayout(signTextOptions, overlayImage.Width, overlayImage.Height);
		var slideSize = presentation.SlideSize.Size;
		var size = new SizeF(slideSize.Width, slideSize.Height);
		var rect = signatureResizer.ComputeBounds(size);
		// Slide numbers are 1-based.
		var covertedSlide = presentation.Slides[slideNumber - 1];
		var picture = presentation.Images.AddImage(overlayImage);
		var overlay = covertedSlide.Shapes.AddPictureFrame(ShapeType.Rectangle, rect.Left, rect.Top, rect.Width,
			rect.Height, picture);
		// Rotation is set only for a nonzero angle.
		if (signTextOptions.RotationAngle != 0.0) overlay.Rotation = signTextOptions.RotationAngle;
	}
}
