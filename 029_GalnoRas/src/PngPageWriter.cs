/*
 * Saves one frame of the page source as a PNG in true colour with alpha, so any transparency in
 * the frame is kept.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System.Drawing;
using System.IO;
using LoadOptions = SelneNo.LoadOptions;

internal sealed class PngPageWriter : PngViewBase
{
	private readonly TiffPageSource pageSource;

	private TiffPageSource PageSource
	{
		get { return pageSource; }
	}

	/// <summary>
	/// Page numbers are one-based: page 1 is saved from Frames[0].
	/// </summary>
	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		var options = new PngOptions
		{
			ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha
		};
		((SelneNo.Image)PageSource.Payload().Frames[pageNumber - 1]).Save(stream, options);
	}
}
