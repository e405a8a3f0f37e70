/*
 * Collects pixels into an in-memory bitmap. On Dispose it encodes the bitmap as PNG into a memory
 * stream, sets that stream as the node's source, then frees the bitmap. The node gets no data
 * until Dispose, so all WritePixels calls must come first.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal sealed class PngBitmapWriter : IDisposable
{
	private readonly RasterImageNode node;
	private readonly Bitmap bitmap;

	public PngBitmapWriter(Size size, RasterImageNode node)
	{
		this.node = node;
		bitmap = new Bitmap(size.Width, size.Height);
	}

	public void WritePixels(int[] pixels, Rectangle area)
	{
		RasterImageNode.CopyPixels(bitmap, pixels, area);
	}

	public void Dispose()
	{
		Save(ImageKind2.Png, ImageFormat.Png);
		bitmap.Dispose();
	}

	private void Save(ImageKind2 kind, ImageFormat format)
	{
		node.SetKind(kind);
		MemoryStream stream = new MemoryStream();
		bitmap.Save(stream, format);
		node.SetSource(stream);
		if (format.Equals(ImageFormat.Bmp))
		{
			node.SetSource(ImageWrapper.RepairLegacyBmp(node.GetSource()));
		}
	}
}
