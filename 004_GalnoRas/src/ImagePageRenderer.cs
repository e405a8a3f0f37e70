/*
 * Builds a page's image source as a data URI. A PNG source is copied straight from the handler's
 * source stream, and any other type is re-saved through the handler with JPEG, GIF or PNG options
 * chosen by file type. When the conversion options call for a size other than the document's,
 * ImageWrapper3 crops the bytes before they are encoded.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using GalnoRas.Viewer.Drawing;
using FileType = GalnoRas.Viewer.FileType;

internal sealed class ImagePageRenderer : ImagePageTemplate
{
	private readonly ImageViewHandler handler;

	private ImageViewHandler GetHandler()
	{
		return this.handler;
	}

	protected override string GetImageSource(int pageNumber)
	{
		MemoryStream memoryStream = new MemoryStream();
		string result;
		try
		{
			if (this.GetHandler().FileType() == FileType.PNG)
			{
				StreamHelpers2.RewindIfSeekable(this.GetHandler().OpenSourceStream());
				StreamHelpers2.CopyStream(this.GetHandler().OpenSourceStream(), memoryStream);
			}
			else
			{
				ImageOptionsBase imageOptionsBase = ImagePageRenderer.CreateSaveOptions(this.GetHandler().GetImageFileType());
				this.GetHandler().SaveImage(memoryStream, imageOptionsBase);
			}
			// ResizeImage reads from this stream, so it must be rewound after writing.
			memoryStream.Position = 0L;
			// The raw bytes are used unchanged when the requested size matches the document, and
			// the file type's extension goes with them into the data URI.
			result = ImageDataUris.BytesToDataUri((!this.KeepsOriginalSize()) ? this.ResizeImage(memoryStream) : memoryStream.ToArray(), this.GetHandler().GetImageFileType().Extension);
		}
		finally
		{
			((IDisposable)memoryStream).Dispose();
		}
		return result;
	}

	private bool KeepsOriginalSize()
	{
		// Compares the requested width, height, maximum width and maximum height with the
		// document's own width and height.
		return ImageDataUris.SizesMatch(this.ConversionOptions.ImageWidth, this.ConversionOptions.ImageHeight, this.ConversionOptions.ImageMaxWidth, this.ConversionOptions.ImageMaxHeight, this.GetHandler().GetDocument().Width, this.GetHandler().GetDocument().Height);
	}

	private byte[] ResizeImage(MemoryStream image)
	{
		byte[] result;
		using (ImageWrapper3 source = ImageWrapper3.FromStream(image))
		{
			using (ImageWrapper3 resized = source.Crop(this.ConversionOptions.ImageWidth, this.ConversionOptions.ImageHeight, this.ConversionOptions.ImageMaxWidth, this.ConversionOptions.ImageMaxHeight))
			{
				MemoryStream memoryStream = new MemoryStream();
				try
				{
					// The cropped image is encoded in the format that ToImage2DFormat maps from
					// the handler's file type.
					resized.SaveFormatted(memoryStream, ImagePageRenderer.ToImage2DFormat(this.GetHandler().GetImageFileType()));
					memoryStream.Position = 0L;
					result = memoryStream.ToArray();
				}
				finally
				{
					((IDisposable)memoryStream).Dispose();
				}
			}
		}
		return result;
	}

	/// <summary>
	/// JPG maps to Jpeg and GIF to Gif, and every other file type falls back to Png.
	/// </summary>
	private static Image2DFormat ToImage2DFormat(FileType a)
	{
		if (a == FileType.JPG)
		{
			return Image2DFormat.Jpeg;
		}
		if (a == FileType.GIF)
		{
			return Image2DFormat.Gif;
		}
		return Image2DFormat.Png;
	}

	private static ImageOptionsBase CreateSaveOptions(FileType a)
	{
		// Mirrors ToImage2DFormat, so any type other than JPG or GIF is saved as PNG.
		if (a == FileType.JPG)
		{
			return new JpegOptions();
		}
		if (a == FileType.GIF)
		{
			return new GifOptions();
		}
		return new PngOptions();
	}

	protected override PageInfo2 GetResponsiveStyles(int mode)
	{
		// The mode argument is ignored, and the handler's page orientation is always returned.
		return this.GetHandler().GetPageOrientation();
	}
}
