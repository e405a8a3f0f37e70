using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// ADDITIONAL TYPE Region.
/// </summary>
internal sealed class RegionRecord : IVersionedItem
{
    /// <summary>
    /// The count.
    /// </summary>
    private int count;

    /// <summary>
    /// The bounds.
    /// </summary>
    private RectangleF bounds = RectangleF.Empty;

    /// <summary>
    /// The scans.
    /// </summary>
    private readonly List<RectangleF> rectangles = new List<RectangleF>();

    /// <summary>
    /// Initializes a new instance of the <see cref="RegionRecord" /> class.
    /// </summary>
    public RegionRecord()
    {
    }

    /// <summary>
    /// Reads from stream as Win3.x with 16bit limit.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal void ReadRectangles16(ImageBinaryReader reader)
    {
        reader.ReadInt16();
        reader.ReadInt16();
        reader.ReadInt32();
        reader.ReadInt16();
        int y1, y2, ct, j;

        var n = reader.ReadInt16();
        reader.ReadInt16();
        bounds = reader.ReadRectangleReversed();
        rectangles.Clear();
        for (var i = 0; i < n; i++)
        {
            int nItems = reader.ReadUInt16();
            y1 = reader.ReadUInt16();
            y2 = reader.ReadUInt16();
            for (ct = 0; ct < nItems / 2; ct++)
            {
                j = reader.ReadUInt16();
                int x2 = reader.ReadUInt16();
                rectangles.Add(new RectangleF(j, y1, x2 - j, y2 - y1));
            }

            reader.ReadUInt16();
        }
    }

    /// <summary>
    /// Reads region from the specified StreamContainer.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    internal void ReadRectangles32(GraphicsBinaryReader reader)
    {
        reader.ReadInt32();
        reader.ReadInt32();
        var n = reader.ReadInt32();
        reader.ReadInt32();

        bounds = reader.ReadRectangleF();
        rectangles.Clear();
        for (int i = 0; i < n; i++)
        {
            rectangles.Add(reader.ReadRectangleF());
        }
    }

    /// <summary>
    /// Gets the Region type.
    /// </summary>
    /// <returns>The Region type.</returns>
    public FontKind GetTag()
    {
        return FontKind.GdiRegion;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <returns>The count.</returns>
    public int GetVersion()
    {
        return this.count;
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <param name="value">The count.</param>
    public void SetVersion(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>The bounds.</returns>
    internal RectangleF Bounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="value">The Bounds value.</param>
    internal void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Gets list of bounds.
    /// </summary>
    /// <returns>The scans.</returns>
    internal List<RectangleF> GetRectangles()
    {
        return this.rectangles;
    }
}
