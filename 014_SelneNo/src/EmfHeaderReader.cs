/*
 * Reads the fixed part of an EMF header record: the bounds and frame rectangles and the reference
 * device size in pixels and millimetres. Fields it does not need are read and discarded, and the
 * stream is then moved past the whole header. The getters only report these stored values.
 * GetScaledFrame converts the frame into device pixels, and the Mm getters give pixels per inch.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class EmfHeaderReader
{
    private Rectangle boundsRect = Rectangle.Empty;

    private Rectangle frameRect = Rectangle.Empty;

    private int deviceWidth;

    private int deviceHeight;

    private int millimetersWidth;

    private int millimetersHeight;

    internal EmfHeaderReader()
    {
    }

    internal void ReadHeader(BinaryReader reader)
    {
        // The record type is read and discarded.
        reader.ReadUInt32();
        // Kept so that the stream can later skip any header bytes beyond the fields read here.
        var headerSize = reader.ReadUInt32();
        var left = reader.ReadInt32();
        var top = reader.ReadInt32();
        var right = reader.ReadInt32();
        var bottom = reader.ReadInt32();
        boundsRect = Rectangle.FromLTRB(left, top, right, bottom);
        left = reader.ReadInt32();
        top = reader.ReadInt32();
        right = reader.ReadInt32();
        bottom = reader.ReadInt32();
        frameRect = Rectangle.FromLTRB(left, top, right, bottom);
        // These nine reads skip the fields that lie between the frame and the device size.
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt32();
        reader.ReadUInt32();
        reader.ReadUInt32();
        deviceWidth = reader.ReadInt32();
        deviceHeight = reader.ReadInt32();
        millimetersWidth = reader.ReadInt32();
        millimetersHeight = reader.ReadInt32();
        // Position is set absolutely, so this lands after the header only when the header began at
        // stream offset 0.
        reader.BaseStream.Position = headerSize;
    }

    internal Rectangle GetBoundsRect()
    {
        return boundsRect;
    }

    internal Rectangle GetFrameRect()
    {
        return frameRect;
    }

    internal RectangleF GetScaledFrame()
    {
        return new RectangleF(Scale(frameRect.X, deviceWidth, millimetersWidth),
            Scale(frameRect.Y, deviceHeight, millimetersHeight),
            Scale(frameRect.Width, deviceWidth, millimetersWidth),
            Scale(frameRect.Height, deviceHeight, millimetersHeight));
    }

    /// <summary>
    /// Converts hundredths of a millimetre to device pixels. For example, 21000 with device 1024
    /// and millimetres 320 gives 21000 * 1024 / 32000 = 672.
    /// </summary>
    private int Scale(float value, int device, int millimeters)
    {
        return (int)Math.Round(value * device / (millimeters * 100f));
    }

    /// <summary>
    /// Divides the pixel width by the millimetre width converted to inches. For example, 1024 px
    /// over 320 mm gives 81.28.
    /// </summary>
    internal float GetWidthMm()
    {
        double width = deviceWidth;
        return (float)(width / (millimetersWidth / 25.4));
    }

    internal float GetHeightMm()
    {
        double height = deviceHeight;
        return (float)(height / (millimetersHeight / 25.4));
    }
}
