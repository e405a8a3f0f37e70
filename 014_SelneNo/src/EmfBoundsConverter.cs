/*
 * Converts between an EMF header's Frame, measured in hundredths of a millimeter, and device
 * pixels. The conversion uses the ratio of the header's Device size to its Millimeters size on
 * each axis. GetScaledFrame and ScaleRectangle go from frame units to pixels, and
 * ApplyBoundsAndFrame goes the other way when new pixel bounds are written back. GetDeviceScale
 * gives the horizontal size of one pixel in frame units.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal static class EmfBoundsConverter
{
    /// <summary>
    /// The frame is inclusive, so one is added to the width and height before scaling. Each
    /// coordinate is rounded up by ScaleToDevice.
    /// </summary>
    public static RectangleF GetScaledFrame(EmfHeaderObject header)
    {
        Rectangle frame = header.Frame;
        float left = frame.Left;
        Size device = header.Device;
        Size millimeters = header.Millimeters;
        float x = EmfBoundsConverter.ScaleToDevice(left, device.Width, millimeters.Width);
        frame = header.Frame;
        float top = frame.Top;
        device = header.Device;
        millimeters = header.Millimeters;
        float y = EmfBoundsConverter.ScaleToDevice(top, device.Height, millimeters.Height);
        frame = header.Frame;
        float frameWidth = frame.Width + 1;
        device = header.Device;
        millimeters = header.Millimeters;
        float width = EmfBoundsConverter.ScaleToDevice(frameWidth, device.Width, millimeters.Width);
        frame = header.Frame;
        float frameHeight = frame.Height + 1;
        device = header.Device;
        millimeters = header.Millimeters;
        return new RectangleF(x, y, width, (float)EmfBoundsConverter.ScaleToDevice(frameHeight, device.Height, millimeters.Height));
    }

    /// <summary>
    /// The scaled frame is moved to the origin so that bounds is checked as a region relative to
    /// the picture. The new bounds keep the old position shifted by bounds.X and bounds.Y. Bounds
    /// is stored before the frame is rewritten.
    /// </summary>
    public static void ApplyBoundsAndFrame(EmfHeaderObject header, Rectangle bounds, bool validate)
    {
        RectangleF scaledFrame = EmfBoundsConverter.GetScaledFrame(header);
        scaledFrame.X = 0f;
        scaledFrame.Y = 0f;
        if (validate && !scaledFrame.Contains(bounds))
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312940291), StringDecoder.DecodeString(312940310));
        }
        Rectangle oldBounds = header.Bounds;
        Rectangle newBounds = new Rectangle(oldBounds.X + bounds.X, oldBounds.Y + bounds.Y, bounds.Width, bounds.Height);
        Size device = header.Device;
        double deviceWidth = (double)device.Width;
        Size millimeters = header.Millimeters;
        double scaleX = deviceWidth / millimeters.Width;
        device = header.Device;
        double deviceHeight = (double)device.Height;
        millimeters = header.Millimeters;
        double scaleY = deviceHeight / millimeters.Height;
        // This inverts ScaleRectangle. Positions are truncated, and sizes are taken minus one and
        // then rounded. With about 3.78 pixels per millimeter, a bounds width of 101 gives
        // round(10000 / 3.78), which is about 2643.
        Rectangle newFrame = new Rectangle((int)((double)newBounds.X * 100.0 / scaleX), (int)((double)newBounds.Y * 100.0 / scaleY), (int)System.Math.Round((double)((newBounds.Width - 1) * 100) / scaleX), (int)System.Math.Round((double)((newBounds.Height - 1) * 100) / scaleY));
        header.Bounds = newBounds;
        header.Frame = newFrame;
    }

    /// <summary>
    /// Converts a frame rectangle to pixels. Positions are truncated, and each size is reduced by
    /// one before it is rounded.
    /// </summary>
    public static Rectangle ScaleRectangle(Rectangle rectangle, Size device, Size millimeters)
    {
        // The pixels-per-millimeter ratio keeps its fraction, so 1366/361 stays about 3.78.
        double scaleX = (double)device.Width / millimeters.Width;
        double scaleY = (double)device.Height / millimeters.Height;
        return new Rectangle((int)((double)rectangle.X / 100.0 * (double)scaleX), (int)((double)rectangle.Y / 100.0 * (double)scaleY), (int)System.Math.Round((double)(rectangle.Width - 1) / 100.0 * (double)scaleX), (int)System.Math.Round((double)(rectangle.Height - 1) / 100.0 * (double)scaleY));
    }

    /// <summary>
    /// Pixels = ceiling(value * deviceSize / (millimeterSize * 100)). For value 1000, device 1366
    /// and millimeters 361, that is 1366000 / 36100 = 37.84, which becomes 38.
    /// </summary>
    private static int ScaleToDevice(float value, int deviceSize, int millimeterSize)
    {
        double scaled = value * deviceSize;
        return (int)System.Math.Ceiling(scaled / (millimeterSize * 100.0));
    }

    /// <summary>
    /// Returns hundredths of a millimeter per pixel on the horizontal axis. With 361 mm and 1366
    /// pixels, that is about 26.43.
    /// </summary>
    public static float GetDeviceScale(EmfHeaderObject header)
    {
        Size device = header.Device;
        float deviceWidth = device.Width;
        Size millimeters = header.Millimeters;
        return 1f / (deviceWidth / (millimeters.Width * 100f));
    }
}
