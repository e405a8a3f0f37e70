using System;

/// <summary>
/// Provides a bit canvas.
/// </summary>
internal sealed class Canvas
{
    /// <summary>
    /// A buffer of bits, LSB first
    /// </summary>
    private byte[,] bits;

    /// <summary>
    /// Number of bytes along the first dimension
    /// </summary>
    private int byteRows;

    /// <summary>
    /// Number of entries along the second dimension
    /// </summary>
    private int columns;

    /// <summary>
    /// Page resolution
    /// </summary>
    private double dpi;

    /// <summary>
    /// Requested width
    /// </summary>
    private int points;

    /// <summary>
    /// Scaled length in pixels
    /// </summary>
    private double pixelLength;

    /// <summary>
    /// An x-axis offset.
    /// </summary>
    private int originX;

    /// <summary>
    /// A y-axis offset.
    /// </summary>
    private int originY;

    /// <summary>
    /// An additional offset.
    /// </summary>
    private int offset;

    /// <summary>
    /// Initializes a new instance of the <see cref="Canvas"/> class.
    /// Creates a canvas out of the given width and resolution.
    /// </summary>
    /// <param name="width">Width in points.</param>
    /// <param name="ppi">PPI resolution.</param>
    public Canvas(int width, double ppi)
    {
        dpi = ppi;
        points = width;

        // The width in points is scaled at 72 points per inch. For example, 72 points at 300 ppi
        // give 300 pixels.
        pixelLength = (ppi * width) / 72.0;

        // X is packed eight bits per byte in the first dimension, and y uses one entry per pixel
        // in the second. Both come from the same length. 300 pixels give 38 byte rows and 300
        // columns.
        byteRows = (int)Math.Ceiling(pixelLength / 8.0);
        columns = (int)Math.Ceiling(pixelLength);

        bits = new byte[byteRows, columns];

        // Offsets start at zero, so SetBit coordinates equal canvas coordinates until SetX or SetY
        // is called.
        originX = 0;
        originY = 0;
    }

    /// <summary>
    /// Gets the canvas array.
    /// </summary>
    /// <value>The canvas.</value>
    public byte[,] GetBits()
    {
        return bits;
    }

    /// <summary>
    /// Gets the resolution of the canvas.
    /// </summary>
    /// <value>The resolution.</value>
    public double GetDpi()
    {
        return dpi;
    }

    /// <summary>
    /// Gets the scaled length of the canvas.
    /// </summary>
    /// <value>The length in pixels.</value>
    public double GetPixelLength()
    {
        return pixelLength;
    }

    /// <summary>
    /// Gets the width of the canvas as requested.
    /// </summary>
    /// <value>The width.</value>
    public int GetPoints()
    {
        return points;
    }

    /// <summary>
    /// Gets the x offset.
    /// </summary>
    /// <value>The x offset.</value>
    public int GetX()
    {
        return originX;
    }

    /// <summary>
    /// Sets the x offset.
    /// </summary>
    /// <value>The x offset.</value>
    public void SetX(int value)
    {
        originX = value;
    }

    /// <summary>
    /// Gets the y offset.
    /// </summary>
    /// <value>The y offset.</value>
    public int GetY()
    {
        return originY;
    }

    /// <summary>
    /// Sets the y offset.
    /// </summary>
    /// <value>The y offset.</value>
    public void SetY(int value)
    {
        originY = value;
    }

    /// <summary>
    /// Gets the additional offset.
    /// </summary>
    /// <value>The offset.</value>
    public int GetOffset()
    {
        return offset;
    }

    /// <summary>
    /// Sets the additional offset.
    /// </summary>
    /// <value>The offset.</value>
    public void SetOffset(int value)
    {
        offset = value;
    }

    /// <summary>
    /// Sets a bit in the canvas
    /// </summary>
    /// <param name="x">The x-axis offset from the origin.</param>
    /// <param name="y">The y-axis offset from the origin.</param>
    public void SetBit(int x, int y)
    {
        // Find the delta
        var dx = x - originX;
        var dy = y - originY;

        // Don't allow negatives
        if (dx < 0 || dy < 0)
        {
            // Points left of or above the origin are dropped without error.
            return;
        }

        // Find the byte index in the first dimension
        int byteIndex = 0;
        // This leaves byteIndex = dx / 8 and dx = dx % 8. For example, dx = 19 gives byte 2, bit
        // 3, mask 0x08.
        while (dx >= 8)
        {
            dx -= 8;
            byteIndex++;
        }

        try
        {
            // Points past the right or bottom edge are dropped, so any x and y may be passed.
            if (byteIndex < byteRows && dy < columns)
            {
                // The bit is ORed in. Setting it twice changes nothing, and SetBit never clears a
                // bit.
                ref var target = ref GetBits()[byteIndex, dy]; target = (byte)(target | (byte)(1 << dx));
            }
        }
        catch (IndexOutOfRangeException)
        {
        }
    }
}
