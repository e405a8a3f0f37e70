/*
 * Serves an ImageFrame's pixels to partial loaders. Each load method asks ayjn on the frame's
 * pixel store for the blocks covering the rectangle. It then hands each block to the callback with
 * its bounds, its top-left point and its (Right, Bottom) corner. The data goes out as colors via
 * ColorConversion4, as unchanged int values, or as four bytes per pixel. Raw data is reported
 * unavailable, and RawDataSettings throws.
 */
using System;

using SelneNo;

internal sealed class PixelDataLoader
	: DisposableObject
	, IRasterImageArgb32PixelLoader
	, IRasterImageRawDataLoader
{
	private readonly ImageFrame image;

	public PixelDataLoader(ImageFrame tiffImage)
	{
		this.image = tiffImage;

		// InvokeBridge runs after image is assigned, so the instance it passes through cxyk
		// already holds its frame.
		InvokeBridge();
	}

	public bool IsRawDataAvailable => false;
	public RawDataSettings RawDataSettings => throw new NotSupportedException();
	public int BitsPerPixel => 32;

	public bool HasAlpha
	{
		get
		{
			return this.image.HasAlpha;
		}
	}

	public void LoadPartialPixels(Rectangle rectangle, IPartialPixelLoader partialPixelLoader)
	{
		var blocks = this.image.GetPixels().ayjn(rectangle, true);
		foreach (var block in blocks)
		{
			var pixels = ColorConversion4.ToColors(block.data);
			partialPixelLoader.Process(block.bounds, pixels, block.bounds.Location, new Point(block.bounds.Right, block.bounds.Bottom));
		}
	}

	public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialArgb32PixelLoader)
	{
		var blocks = this.image.GetPixels().ayjn(rectangle, true);
		foreach (var block in blocks)
		{
			partialArgb32PixelLoader.Process(block.bounds, block.data, block.bounds.Location, new Point(block.bounds.Right, block.bounds.Bottom));
		}
	}

	public void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader)
	{
		var blocks = this.image.GetPixels().ayjn(area, true);
		foreach (var block in blocks)
		{
			var data = new byte[block.data.Length * 4];
			int dataIndex = 0;
			for (int i = 0; i < block.data.Length; i++)
			{
				int pixelArgb = block.data[i];
				// Each int is split highest byte first, so 0x80FF0000 becomes 80 FF 00 00 and the
				// array is four times the pixel count.
				data[dataIndex++] = ((byte)(pixelArgb >> 24));
				data[dataIndex++] = ((byte)(pixelArgb >> 16));
				data[dataIndex++] = ((byte)(pixelArgb >> 8));
				data[dataIndex++] = ((byte)(pixelArgb));
			}

			partialRawDataLoader.Process(block.bounds, data, block.bounds.Location, new Point(block.bounds.Right, block.bounds.Bottom));
		}
	}

	private void InvokeBridge()
	{
		object[] arguments = new object[] { this };

		Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxyk(
			Resources.OpenResource(),
			"/iPUE1,CVA",
			arguments);
	}
}
