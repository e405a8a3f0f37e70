/*
 * Draws a QR-code signature image onto slides of an Aspose.Slides presentation. Apply skips other
 * document types and options that are not SlidesQRCodeSignOptions. For each remaining option it
 * decodes the cached image stream once, gets the slide numbers to sign, and calls
 * AddPictureToSlide for each, raising progress after each slide. AddPictureToSlide computes a
 * rectangle through PlacementLayout against the slide size and adds the image as a picture frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Signature.Options;

internal sealed class SlidesQrSignHandler : SingletonBase<SlidesQrSignHandler>, ISignHandler
{
	protected void AddPictureToSlide(Aspose.Slides.Presentation presentation, int pageIndex, Image signImage, SlidesQRCodeSignOptions options)
	{
		PlacementLayout ss = new PlacementLayout(options, signImage.Width, signImage.Height);

		SizeF size = presentation.SlideSize.Size;

		SizeF pageSize = new SizeF(size.Width, size.Height);

		RectangleF signRectangle = ss.ComputeBounds(pageSize);

		// pageIndex is 1-based, so slide 1 is Slides[0].
		Aspose.Slides.ISlide slide = presentation.Slides[pageIndex - 1];
		Aspose.Slides.IPPImage image = presentation.Images.AddImage(signImage);

		Aspose.Slides.IPictureFrame imageSign = slide.Shapes.AddPictureFrame(Aspose.Slides.ShapeType.Rectangle, signRectangle.Left, signRectangle.Top, signRectangle.Width, signRectangle.Height, image);
		if (options.RotationAngle != 0)
		{
			imageSign.Rotation = options.RotationAngle;
		}
	}

	public void Apply(SigningContext context)
	{
		SlidesQRCodeSignOptions options;
		Aspose.Slides.Presentation document = context.GetDocument() as Aspose.Slides.Presentation;
		if (document != null)
		{
			foreach (SignOptions signEntity in context.GetSignatureAppearance().GetQRCodeOptions())
			{
				options = signEntity as SlidesQRCodeSignOptions;
				if (options != null)
				{
					try
					{
						IList<int> pageNumbers = options.GetPageNumbers(((System.Collections.ICollection) document.Slides).Count);
						// One decoded image serves every slide and is disposed after the loop,
						// even if placing a slide throws.
						Image image = Image.FromStream(options.GetCachedStream());
						try
						{
							foreach (int num in pageNumbers)
							{
								this.AddPictureToSlide(document, num, image, options);
								context.RaiseProgress();
							}
						}
						finally
						{
							if (image != null)
							{
								((IDisposable)image).Dispose();
							}
						}
						// This continue passes through the finally, so ClearResources runs on
						// success as well as on failure.
						continue;
					}
					finally
					{
						options.ClearResources();
					}
				}
			}
		}
	}
}
