/*
 * Converts an EMF header's frame, in hundredths of a millimeter, to and from device units, using
 * the header's Device pixel size and Millimeters size. GetFrameRectangle maps the frame to device
 * units, rounding up. SetBoundsAndFrame offsets a requested frame by the current bounds, converts
 * it back and writes both the bounds and the frame into the header.
 */
using System;

internal static class EmfBounds
{
	public static SelneNo.RectangleF GetFrameRectangle(SelneNo.FileFormats.Emf.Emf.Objects.EmfHeaderObject header)
	{
		// The size is widened by 1 before conversion; with Device width 1000, Millimeters width
		// 250 and frame width 999, ToDevice gives ceil(1000 × 1000 / 25000) = 40.
		return new SelneNo.RectangleF(ToDevice(header.Frame.Left, header.Device.Width, header.Millimeters.Width), ToDevice(header.Frame.Top, header.Device.Height, header.Millimeters.Height), ToDevice(header.Frame.Width + 1, header.Device.Width, header.Millimeters.Width), ToDevice(header.Frame.Height + 1, header.Device.Height, header.Millimeters.Height));
	}

	public static void SetBoundsAndFrame(SelneNo.FileFormats.Emf.Emf.Objects.EmfHeaderObject header, SelneNo.Rectangle newFrame, bool exceds)
	{
		SelneNo.RectangleF currentFrame = GetFrameRectangle(header);
		currentFrame.X = 0f;
		currentFrame.Y = 0f;
		// When exceds is set, a frame outside the current frame size, with its origin forced to
		// (0, 0), throws; otherwise any frame is accepted.
		if (exceds && !currentFrame.Contains(newFrame))
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522681011), StringTable.GetString(1522680996));
		}
		SelneNo.Rectangle bounds = header.Bounds;
		SelneNo.Rectangle newBounds = new SelneNo.Rectangle(bounds.X + newFrame.X, bounds.Y + newFrame.Y, newFrame.Width, newFrame.Height);
		SelneNo.Size device = header.Device;
		double scaleX = (double)device.Width / header.Millimeters.Width;
		device = header.Device;
		double scaleY = (double)device.Height / header.Millimeters.Height;
		// Reverses ToDevice with pixels per millimeter: at scaleX 4, a bounds width of 41 gives
		// round(40 × 100 / 4) = 1000; X and Y truncate instead of rounding.
		SelneNo.Rectangle scaledFrame = new SelneNo.Rectangle((int)((double)newBounds.X * 100.0 / scaleX), (int)((double)newBounds.Y * 100.0 / scaleY), (int)Math.Round((double)(newBounds.Width - 1) * 100.0 / scaleX), (int)Math.Round((double)(newBounds.Height - 1) * 100.0 / scaleY));
		header.Bounds = newBounds;
		header.Frame = scaledFrame;
	}

	public static SelneNo.Rectangle ScaleRectangle(SelneNo.Rectangle rect, SelneNo.Size from, SelneNo.Size to)
	{
		// The ratios keep their fractional part; for example 1000/300 gives about 3.33. A zero
		// target size gives an infinite or undefined ratio.
		double scaleX = (double)from.Width / to.Width;
		double scaleY = (double)from.Height / to.Height;
		return new SelneNo.Rectangle((int)((double)rect.X / 100.0 * (double)scaleX), (int)((double)rect.Y / 100.0 * (double)scaleY), (int)Math.Round((double)(rect.Width - 1) / 100.0 * (double)scaleX), (int)Math.Round((double)(rect.Height - 1) / 100.0 * (double)scaleY));
	}

	private static int ToDevice(float coord, int deviceCoordinates, int mmCoordinates)
	{
		return (int)Math.Ceiling(coord * deviceCoordinates / ((double)mmCoordinates * 100.0));
	}

	public static float GetScale(SelneNo.FileFormats.Emf.Emf.Objects.EmfHeaderObject header)
	{
		// Hundredths of a millimeter per device pixel: 1000 pixels over 250 mm gives 1 / (1000 /
		// 25000) = 25.
		return 1f / ((float)header.Device.Width / (header.Millimeters.Width * 100f));
	}
}
