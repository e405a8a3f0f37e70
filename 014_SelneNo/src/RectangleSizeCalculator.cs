/*
 * Works out a target size from the primary bounds, falling back on each side to the image's
 * original size and then to the DeviceMetrics pixel size. When that changed the size and an image
 * side is zero, the secondary bounds supply the aspect ratio.
 */
using System;
using System.Drawing;

public sealed class RectangleSizeCalculator
{
	private RectangleF primaryBounds;

	private RectangleF secondaryBounds;

	public RectangleF GetPrimaryBounds()
	{
		return primaryBounds;
	}

	public void SetPrimaryBounds(RectangleF value)
	{
		primaryBounds = value;
	}

	public RectangleF GetSecondaryBounds()
	{
		return secondaryBounds;
	}

	public void SetSecondaryBounds(RectangleF value)
	{
		secondaryBounds = value;
	}

	public void FitSize(SizeF imageOriginalSize, out float calculatedWidth, out float calculatedHeight)
	{
		RectangleF primary = GetPrimaryBounds();
		SizeF size = primary.Size;
		RectangleF rectangleF = GetSecondaryBounds();
		if (size.Width <= 0f)
		{
			float width = imageOriginalSize.Width;
			size.Width = width;
		}
		if (size.Height <= 0f)
		{
			float height = imageOriginalSize.Height;
			size.Height = height;
		}
		if (size.Width <= 0f)
		{
			imageOriginalSize.Width = 0f;
			size.Width = (int)DeviceMetrics.PixelWidth();
		}
		if (size.Height <= 0f)
		{
			imageOriginalSize.Height = 0f;
			size.Height = (int)DeviceMetrics.PixelHeight();
		}
		// Example: primary 0 × 0, image 0 × 50 and secondary 40 × 20 take the width from
		// DeviceMetrics, then set width = 50 × 40 / 20 = 100, giving 100 × 50. With both image
		// sides zero, the secondary ratio is kept and scaled up to the current size: 150 × 100
		// against 300 × 200 yields 300 × 200.
		if (primary.Size != size && imageOriginalSize.Width * imageOriginalSize.Height == 0f)
		{
			float num = rectangleF.Width;
			float width2 = size.Width;
			num = ((num <= 0f) ? width2 : num);
			float num2 = rectangleF.Height;
			float height2 = size.Height;
			num2 = ((num2 <= 0f) ? height2 : num2);
			if (imageOriginalSize.Width + imageOriginalSize.Height > 0f)
			{
				if (imageOriginalSize.Width > 0f)
				{
					size.Height = imageOriginalSize.Width * num2 / num;
				}
				else
				{
					size.Width = imageOriginalSize.Height * num / num2;
				}
			}
			else if (num > num2)
			{
				size.Width = Math.Max(width2, num);
				size.Height = ((width2 > num) ? (num2 * (width2 / num)) : num2);
			}
			else
			{
				size.Width = ((height2 > num2) ? (num * (height2 / num2)) : num);
				size.Height = Math.Max(height2, num2);
			}
		}
		calculatedWidth = size.Width;
		calculatedHeight = size.Height;
	}
}
