/*
 * Treats two images as equal when their sizes are close and few of their pixels differ. Both are
 * loaded into Bitmap2 and scaled to the smaller bhul() and bhum() values when needed. Each is
 * drawn into a fresh bitmap of that size, and the two are compared channel by channel. Every
 * bitmap and pixel buffer is released in finally blocks, even after an early return.
 */
using System;
using SD = System.Drawing;

internal sealed class ImageEqualityComparer : System.Collections.Generic.IEqualityComparer<ComparableKey>
{
	public bool Equals(ComparableKey x, ComparableKey y)
	{
		// The same reference, including two nulls, counts as equal without loading any image.
		if ((object)x == (object)y)
		{
			return true;
		}
		if (x == null || y == null)
		{
			return false;
		}
		using Bitmap2 first = new Bitmap2(x.cmfa());
		using Bitmap2 second = new Bitmap2(y.cmfa());
		int width = Math.Min(first.bhul(), second.bhul());
		int height = Math.Min(first.bhum(), second.bhum());
		// Rejects the pair when either dimension differs by more than a quarter of the smaller
		// one. For bhul() values of 100 and 130, the gap of 30 exceeds 25, so the images are
		// unequal.
		if (Math.Abs(first.bhul() - second.bhul()) > width / 4 || Math.Abs(first.bhum() - second.bhum()) > height / 4)
		{
			return false;
		}
		SD.Size size = new SD.Size(width, height);
		// Only an image whose size differs from the compared size is rescaled; an image that
		// already matches is used as it is.
		Bitmap2 scaledFirst = ((first.bhul() != width || first.bhum() != height) ? first.efjc(first.efji(), size, first.bhun(), first.bhuo()) : first);
		try
		{
			Bitmap2 scaledSecond = ((second.bhul() != width || second.bhum() != height) ? second.efjc(second.efji(), size, second.bhun(), second.bhuo()) : second);
			try
			{
				using Bitmap2 firstCopy = new Bitmap2(width, height);
				scaledFirst.efjc(scaledFirst.efji(), firstCopy, firstCopy.efji());
				using Bitmap2 secondCopy = new Bitmap2(width, height);
				scaledSecond.efjc(scaledSecond.efji(), secondCopy, secondCopy.efji());
				// The allowance comes from the compared size; 100×80 allows 1600
				// differing pixels.
				int allowedDifferences = width * height / 5;
				// A pixel counts as different when any of alpha, red, green or blue differs by
				// more than 12.
				int tolerance = 12;
				int differences = 0;
				BitmapPixelBuffer firstPixels = null;
				BitmapPixelBuffer secondPixels = null;
				try
				{
					firstPixels = firstCopy.efjp();
					secondPixels = secondCopy.efjp();
					int pixelCount = scaledFirst.bhul() * scaledFirst.bhum();
					for (int i = 0; i < pixelCount; i++)
					{
						if (Math.Abs(firstPixels.GetAlpha(i) - secondPixels.GetAlpha(i)) > tolerance || Math.Abs(firstPixels.GetRed(i) - secondPixels.GetRed(i)) > tolerance || Math.Abs(firstPixels.GetGreen(i) - secondPixels.GetGreen(i)) > tolerance || Math.Abs(firstPixels.GetBlue(i) - secondPixels.GetBlue(i)) > tolerance)
						{
							differences++;
						}
						// The loop stops as soon as the count passes the allowance, so large
						// differences end the scan early.
						if (differences > allowedDifferences)
						{
							return false;
						}
					}
				}
				finally
				{
					// The buffers are committed even when the loop returns false.
					firstPixels?.Commit();
					secondPixels?.Commit();
				}
				return true;
			}
			finally
			{
				if (scaledSecond != null)
				{
					((IDisposable)scaledSecond).Dispose();
				}
			}
		}
		finally
		{
			if (scaledFirst != null)
			{
				((IDisposable)scaledFirst).Dispose();
			}
		}
	}

	/// <summary>
	/// A constant hash puts every key in one bucket, so hashed collections rely on Equals for each
	/// comparison.
	/// </summary>
	public int GetHashCode(ComparableKey obj)
	{
		return 0;
	}
}
