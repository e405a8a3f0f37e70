using System.Drawing;
using System.IO;

/// <summary>
/// This class reads page geometry from a binary header.
/// </summary>
internal sealed class PageGeometry
{
    #region Fields

    private int viewX, viewY, viewWidth, viewHeight, unitX, unitY;
    private Rectangle mediaBox = Rectangle.Empty;
    private Rectangle cropBox = Rectangle.Empty;
    private RectangleF mediaBoxRectangle = RectangleF.Empty;

    #endregion // Fields

    #region Methods

    /// <summary>
    /// Get information from reader.
    /// </summary>
    /// <param name="reader">Binary reader.</param>
    internal void ReadHeader(BinaryReader reader)
    {
        // Fields are read in a fixed order. The stream is later moved to the absolute offset held
        // in the size field, so the header is expected to start at offset 0.
        reader.ReadUInt32();

        // size
        uint size = reader.ReadUInt32();

        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();

        // page box bounds
        int bboxX0 = reader.ReadInt32();
        int bboxY0 = reader.ReadInt32();
        int bboxX1 = reader.ReadInt32();
        int bboxY1 = reader.ReadInt32();
        // FromLTRB turns corners into a size: 0, 0, 612, 792 gives a 612 by 792 rectangle.
        mediaBox = Rectangle.FromLTRB(bboxX0, bboxY0, bboxX1, bboxY1);

        // offsets to other structures
        uint annotsOffset = reader.ReadUInt32();
        uint textOffset = reader.ReadUInt32();
        uint linksOffset = reader.ReadUInt32();
        uint widgetsOffset = reader.ReadUInt32();

        // annotation count
        ushort annot_count = reader.ReadUInt16();

        // link count
        ushort link_count = reader.ReadUInt16();

        uint imagemap0 = reader.ReadUInt32();
        uint imagemap1 = reader.ReadUInt32();
        uint imagemap2 = reader.ReadUInt32();

        // view box
        viewX = reader.ReadInt32();
        viewY = reader.ReadInt32();
        viewWidth = reader.ReadInt32();
        viewHeight = reader.ReadInt32();

        // unit box
        if (size >= 108)
        {
            // transform
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();

            // unit size
            unitX = reader.ReadInt32();
            unitY = reader.ReadInt32();
        }
        else
        {
            // unit size
            unitX = viewWidth * 1000;
            // With a shorter header (size below 108) the unit size is derived, so a view width of
            // 8 gives 8000. Unchecked int arithmetic wraps for view values above 2,147,483.
            unitY = viewHeight * 1000;
        }

        // store position
        reader.BaseStream.Position = size;

        // parse crop box
        ParseCropBox();
    }

    /// <summary>
    /// Parses the crop box.
    /// </summary>
    private void ParseCropBox()
    {
        // Pixel bounds count both edges, so a span from 10 to 60 is 51 wide.
        float x1, y1, dpiX, dpiY, x2, y2;

        // get adobe crop box as rectangle
        RectangleF box = FloatComparer.GetRectangleFromAdobeBox(mediaBox);

        // compute dpi
        dpiX = viewX / (float)viewWidth;
        // Float division does not throw: a zero view width or height yields infinity or NaN here.
        // With viewX 9600 and viewWidth 1600 the ratio is 6.
        dpiY = viewY / (float)viewHeight;

        // make coordinates
        x1 = box.Left * dpiX / 100;
        // A box edge of 1000 with a ratio of 6 maps to 60.
        y1 = box.Top * dpiY / 100;
        x2 = box.Right * dpiX / 100;
        y2 = box.Bottom * dpiY / 100;

        // make rectangle
        mediaBoxRectangle = RectangleF.FromLTRB(x1, y1, x2, y2);

        // set basic rectangle
        cropBox = new Rectangle(
             FloatComparer.RoundToInt(x1),
             FloatComparer.RoundToInt(y1),
             FloatComparer.RoundToInt(x2 - x1 + 1),
             FloatComparer.RoundToInt(y2 - y1 + 1)
            );
    }

    /// <summary>
    /// Gets the page box bounds.
    /// </summary>
    /// <returns>Page box bounds.</returns>
    internal Rectangle GetBounds()
    {
        // Holds Rectangle.Empty until ReadHeader runs.
        return mediaBox;
    }

    /// <summary>
    /// Gets the scaled bounds.
    /// </summary>
    /// <returns>Scaled bounds.</returns>
    public RectangleF GetRelativeBounds()
    {
        return mediaBoxRectangle;
    }

    /// <summary>
    /// Gets the rounded bounds.
    /// </summary>
    /// <returns>Rounded bounds.</returns>
    internal Rectangle GetPixelBounds()
    {
        return cropBox;
    }

    /// <summary>
    /// Gets the page width.
    /// </summary>
    /// <returns>Page width.</returns>
    internal float GetWidthMillimeters()
    {
        // Uses the same ratio as the crop box, times 25.4 millimetres per inch: 9600 over 1600
        // gives 152.4.
        return (float)(viewX / (double)viewWidth * 25.4);
    }

    /// <summary>
    /// Gets the page height.
    /// </summary>
    /// <returns>Page height.</returns>
    internal float GetHeightMillimeters()
    {
        return (float)(viewY / (double)viewHeight * 25.4);
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <returns>Page size.</returns>
    internal ScaleMapper GetPageSize()
    {
        return new ScaleMapper(new Size(viewX, viewY), new Size(viewWidth, viewHeight), new Size(unitX, unitY));
    }

    #endregion // Methods
}
