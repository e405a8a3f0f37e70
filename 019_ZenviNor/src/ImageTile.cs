/*
 * Collects pixel rows for one rectangular region of a frame into a byte buffer. The constructor
 * fixes the region and the frame object, and GetBounds and GetPixels return them. The
 * four-argument copy method fills the buffer from a source rectangle's scanlines. When the
 * rectangles are equal it adopts the source array; otherwise it copies only the overlapping rows
 * and bytes. The buffer stays null until the first copy that overlaps, so GetPixels may return
 * null, and the five-argument overload only forwards to the four-argument one.
 */
using System;

internal sealed class ImageTile : IRenderOptions2
{
	private readonly ZenviNor.Rectangle bounds;

	private readonly RenderOptions6 frameInfo;

	/// <summary>
	/// Either the caller's own array (equal rectangles) or a buffer of GetChannelCount() bytes per
	/// row times the tile height.
	/// </summary>
	private byte[] pixels;

	public ImageTile(ZenviNor.Rectangle fragmentRect, RenderOptions6 frameInfo)
	{
		if (frameInfo == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923739387));
		}
		bounds = fragmentRect;
		this.frameInfo = frameInfo;
	}

	public ZenviNor.Rectangle GetBounds()
	{
		return bounds;
	}

	public byte[] GetPixels()
	{
		return pixels;
	}

	public void __n8567f48c0bd443bd24383e40(ZenviNor.Rectangle pRect, byte[] pScanlines, ZenviNor.Point topLeft, ZenviNor.Point bottomRight)
	{
		// Equal rectangles take the source array by reference with no copy, so later copies into
		// this tile write into the caller's array.
		if (pRect.Equals(bounds))
		{
			pixels = pScanlines;
			return;
		}
		ZenviNor.Rectangle overlap = ZenviNor.Rectangle.Intersect(bounds, pRect);
		if (overlap.Width <= 0 || overlap.Height <= 0)
		{
			return;
		}
		if (pixels == null)
		{
			try
			{
				// checked turns an oversized product into OverflowException, which is reported,
				// like OutOfMemoryException, as FrameworkException.
				pixels = new byte[checked(frameInfo.GetChannelCount() * bounds.Height)];
			}
			catch (OutOfMemoryException)
			{
				throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923739382));
			}
			catch (OverflowException)
			{
				throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923739382));
			}
		}
		// Equal left and right edges make the rows contiguous in both buffers, so one block copy
		// is enough; a source starting above the tile skips its leading rows instead of writing
		// before index 0.
		if (pRect.Left == bounds.Left && pRect.Right == bounds.Right)
		{
			int sourceOffset = 0;
			int destinationOffset = checked((pRect.Top - bounds.Top) * frameInfo.GetChannelCount());
			if (destinationOffset < 0)
			{
				sourceOffset = checked(destinationOffset * -1);
				destinationOffset = 0;
			}
			Array.Copy(pScanlines, sourceOffset, pixels, destinationOffset, checked(frameInfo.GetChannelCount() * overlap.Height));
			return;
		}
		int bitsPerPixel = frameInfo.GetExportSettings().fgpd();
		// Byte positions come from bit positions: at 24 bits per pixel, Left 2 and Right 5 give
		// start byte 6 and stride (120 - 1) / 8 - 6 + 1 = 9, three pixels of three bytes.
		int sourceStartByte = checked(pRect.Left * bitsPerPixel / 8);
		int sourceStride = checked(((pRect.Right * bitsPerPixel) - 1) / 8 - sourceStartByte + 1);
		int tileStartByte = bounds.Left * bitsPerPixel / 8;
		int rowLength = checked(((overlap.Right * bitsPerPixel) - 1) / 8 - overlap.Left * bitsPerPixel / 8 + 1);
		int sourceOffsetBase = 0;
		int destinationRow;
		if ((destinationRow = checked(pRect.Top - bounds.Top)) < 0)
		{
			sourceOffsetBase = checked((bounds.Top - pRect.Top) * sourceStride);
			destinationRow = 0;
		}
		int columnOffset = sourceStartByte - tileStartByte;
		if (columnOffset < 0)
		{
			sourceOffsetBase = checked(sourceOffsetBase + (columnOffset * -1));
			columnOffset = 0;
		}

		for (int i = 0; i < overlap.Height; i = checked(i + 1))
		{
			int sourceIndex = checked(sourceOffsetBase + i * sourceStride);
			byte[] destination = pixels;
			// Destination rows are GetChannelCount() bytes apart, while source rows are
			// sourceStride bytes apart.
			int destinationIndex = checked(destinationRow++ * frameInfo.GetChannelCount() + columnOffset);
			Array.Copy(pScanlines, sourceIndex, destination, destinationIndex, rowLength);
		}
	}

	public void __n8567f48c0bd443bd24383e40(ZenviNor.Rectangle pRect, byte[] pScanlines, ZenviNor.Point topLeft, ZenviNor.Point bottomRight, EntityAppearance pOpacity)
	{
		// pOpacity is not read, just as topLeft and bottomRight are not read by the four-argument
		// method.
		__n8567f48c0bd443bd24383e40(pRect, pScanlines, topLeft, bottomRight);
	}
}
