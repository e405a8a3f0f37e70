/*
 * Turns DjVu pages into presentation slides. Each page is rendered to a PNG with alpha in memory,
 * and that PNG becomes the picture fill of a rectangle on a new empty slide. The rectangle sits at
 * the origin and is sized to the DjVu image.
 */
using SelneNo;
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;
using Aspose.Slides;
using GalnoRas.Conversion.FileTypes;
using System.Collections.Generic;
using System.IO;

internal sealed class PresentationFileSaver : ConversionJob
{
	/// <summary>
	/// Pairs each loadable image type with each of the ten presentation formats listed.
	/// </summary>
	public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageLoadFormats.CanLoad, new FileType[10]
	{
		PresentationFileType.Ppt,
		PresentationFileType.Pps,
		PresentationFileType.Pptx,
		PresentationFileType.Ppsx,
		PresentationFileType.Odp,
		PresentationFileType.Otp,
		PresentationFileType.Potx,
		PresentationFileType.Potm,
		PresentationFileType.Pptm,
		PresentationFileType.Ppsm
	});

	private static void AddPageSlide(DjvuDocumentLoader loader, Presentation presentation, int pageNumber)
	{
		IPPImage image;
		// Each new slide uses the first layout slide, and its rectangle takes the DjVu image's
		// width and height.
		IShape shape = presentation.Slides.AddEmptySlide(presentation.LayoutSlides[0]).Shapes.AddAutoShape(ShapeType.Rectangle, 0f, 0f, loader.brsy().Width, loader.brsy().Height);
		shape.FillFormat.FillType = FillType.Picture;
		using (Stream stream = new MemoryStream())
		{
			loader.brsy().Save(stream, CreatePageOptions(pageNumber));
			// Rewinds the stream so AddImage reads the rendered PNG from its start.
			stream.Position = 0;
			image = presentation.Images.AddImage(stream);
		}
		shape.FillFormat.PictureFillFormat.Picture.Image = image;
	}

	private static ImageOptionsBase CreatePageOptions(int pageNumber)
	{
		return new PngOptions
		{
			ColorType = PngColorType.TruecolorWithAlpha,
			MultiPageOptions = new DjvuMultiPageOptions(new IntRange(pageNumber - 1, 1))
		};
	}
}
