/*
 * Copies a rectangle of 32-bit ARGB pixels from a document-sized source into a target saver. The
 * source is read from its in-memory pixel list when one exists, otherwise from its backing stream
 * at four bytes per pixel. In both cases docWidth is the row stride.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

internal sealed class RegionCopier : IRegionSetter
{
	private readonly Argb32PixelLoader source;
	private readonly IArgbPixelSaver target;
	private readonly int docWidth;
	private readonly int docHeight;

	public RegionCopier(Argb32PixelLoader colorHandler, IArgbPixelSaver rasterImage, int docWidth, int docHeight)
	{
		this.source = colorHandler;
		this.target = rasterImage;
		this.docWidth = docWidth;
		this.docHeight = docHeight;
	}

	/// <summary>
	/// Copies the pixels of the given region to the target image.
	/// </summary>
	public void SetRegion(Rectangle rectangle)
	{
		int width = rectangle.Width;
		int height = rectangle.Height;
		int num = rectangle.Left;
		int num2 = rectangle.Top;
		int num3 = this.docWidth;
		if (this.source.GetPixelBuffer() != null)
		{
			// When the region covers the whole document, the buffer's own partitions are saved one
			// by one with no copy into a new array; num and num2 are zero here, so the offsets
			// equal the partition bounds.
			if (num == 0 && num2 == 0 && width == num3 && height == this.docHeight)
			{
				foreach (SourceRegion<int> pair in this.source.GetPixelBuffer().Partition(true))
				{
					IArgbPixelSaver rasterImageSource = this.target;
					int left = num;
					Rectangle rectangle2 = pair.Bounds;
					int num4 = left + rectangle2.Left;
					int num5 = num2;
					Rectangle rectangle3 = pair.Bounds;
					int num6 = num5 + rectangle3.Top;
					rectangle2 = pair.Bounds;
					int width2 = rectangle2.Width;
					rectangle3 = pair.Bounds;
					rasterImageSource.SaveArgb32Pixels(new Rectangle(num4, num6, width2, rectangle3.Height), pair.Items);
				}
				return;
			}
			int[] array = new int[width * height];
			IList<int> argb32Pixels = this.source.GetPixelBuffer();
			for (int i = 0; i < height; i++)
			{
				int num7 = i * width;
				// Source row start in the full document; e.g. docWidth 100, Top 5 and Left 10 put
				// the region's first pixel at index 510.
				int num8 = (i + num2) * num3;
				for (int j = 0; j < width; j++)
				{
					int num9 = j + num + num8;
					int num10 = j + num7;
					array[num10] = argb32Pixels[num9];
				}
			}
			this.target.SaveArgb32Pixels(rectangle, array);
			return;
		}
		byte[] array2 = new byte[4];
		int[] array3 = new int[width * height];
		// The whole backing stream is copied into a memory stream, which is disposed after the
		// loop.
		using (StreamContainer streamContainer = new StreamContainer(new System.IO.MemoryStream(this.source.GetBackingStream().ToBytes()), true))
		{
			for (int i = 0; i < height; i++)
			{
				int num7 = i * width;
				int num11 = (i + num2) * num3;
				for (int j = 0; j < width; j++)
				{
					// The byte position is the pixel index times 4, and a short read throws
					// ImageException.
					int num12 = (j + num + num11) * 4;
					int num13 = j + num7;
					streamContainer.Seek(num12, SeekOrigin.Begin);
					if (streamContainer.Read(array2) != array2.Length)
					{
						throw new ImageException(StringTable.DecodeString(2109677128));
					}
					// BitConverter reads the four bytes in the machine's byte order.
					array3[num13] = BitConverter.ToInt32(array2, 0);
				}
			}
		}
		this.target.SaveArgb32Pixels(rectangle, array3);
	}
}
