using System;
using SelneNo;
using SelneNo.FileFormats.Psd;

[Configuration(FormatKind.Serializable)]
[Label]
internal sealed class PsdPattern
{
    [Serialized]
    private string name;
    [Serialized]
    private string id;
    private int version;
    private ColorModes colorMode;
    private short width;
    private short height;
    private PsdImageResource pixelData;

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdPattern"/> class.
    /// </summary>
    [DefaultConstructor]
    public PsdPattern()
    {
        this.ColorMode = ColorModes.Rgb;
        this.Version = 1;
    }

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>
    /// The version.
    /// </value>
    [Serialized]
    public int Version
    {
        get { return version; }
        internal set { version = value; }
    }

    /// <summary>
    /// Gets or sets the color mode.
    /// </summary>
    /// <value>
    /// The color mode.
    /// </value>
    [Serialized]
    public ColorModes ColorMode
    {
        get { return colorMode; }
        internal set { colorMode = value; }
    }

    /// <summary>
    /// Gets or sets the width.
    /// </summary>
    /// <value>
    /// The width.
    /// </value>
    [Serialized]
    public short Width
    {
        get { return width; }
        internal set { width = value; }
    }

    /// <summary>
    /// Gets or sets the height.
    /// </summary>
    /// <value>
    /// The height.
    /// </value>
    [Serialized]
    public short Height
    {
        get { return height; }
        internal set { height = value; }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    public void SetName(string value)
    {
        // Trailing NUL characters are removed. A null value is stored as null.
        value = value != null ? value.TrimEnd('\0') : value;
        name = value;
    }

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    public string GetId()
    {
        return id;
    }

    /// <summary>
    /// Sets the identifier.
    /// </summary>
    public void SetId(string value)
    {
        // Ids are kept upper case with trailing NULs removed, so ids that differ only in case are
        // treated as equal.
        value = value != null ? value.ToUpperInvariant().TrimEnd('\0') : value;
        id = value;
    }

    /// <summary>
    /// Gets the pixels.
    /// </summary>
    public int[] GetPixels()
    {
        if (PixelData != null)
        {
            return PixelData.GetPixels();
        }

        // Returns an empty array, never null, when no pixel data is set.
        return new int[0];
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    public int GetByteSize()
    {
        // The 12 is 4 bytes of version, 4 of colour mode and 2 each for height and width. The
        // final 4 covers the zero bytes written after the pixels. PixelData must be set.
        return 12 +
               PsdStrings.GetUnicodeStringSize(GetName() + StringTable.GetString(1523033245)) +
               PsdStrings.GetPascalStringSize(GetId()) +
               PixelData.GetRawLength() +
               4;
    }

    /// <summary>
    /// Gets or sets the pixel data.
    /// </summary>
    /// <value>
    /// The pixel data.
    /// </value>
    [Serialized]
    internal PsdImageResource PixelData
    {
        get { return pixelData; }
        set { pixelData = value; }
    }

    internal static PsdPattern CreateFromSource(IPictureSettings header)
    {
        PsdPattern line = new PsdPattern();
        line.PixelData = new PsdImageResource();

        if (header == null)
        {
            // With no header, the pattern gets a fresh upper-case GUID id and a 2 by 3 black and
            // white pixel block.
            line.SetId(Guid.NewGuid().ToString().ToUpperInvariant());
            line.SetName(StringTable.GetString(1522733444));

            int white = Color.White.ToArgb();
            int black = Color.Black.ToArgb();
            int[] icon = new[] { white, white, black, white, white, black };
            line.SetPixels(icon, new Rectangle(0, 0, 2, 3));
        }
        else
        {
            line.SetId(header.GetCaption());
            line.SetName(header.GetLabel());

            if (header.GetSizes() != null)
            {
                // Pixels are set only when the header supplies them. Otherwise the pattern keeps
                // its empty resource.
                line.SetPixels(header.GetSizes(), new Rectangle(0, 0, header.GetMinHeight(), header.GetMaxHeight()));
            }
        }
        return line;
    }

    public void Write(StreamContainer data)
    {
        long position = data.Position;

        // Values are written big-endian, and height comes before width.
        data.Write(BigEndianConverter.GetBytesBigEndianInt32(Version));
        data.Write(BigEndianConverter.GetBytesBigEndianInt32((short)ColorMode));
        data.Write(BigEndianConverter.GetBytesBigEndianInt16(Height));
        data.Write(BigEndianConverter.GetBytesBigEndianInt16(Width));
        PsdStrings.WriteUnicodeString(data, GetName() + StringTable.GetString(1523033245));

        PsdStrings.WritePascalString(data, GetId());

        byte[] bytes = PixelData.GetRawData();
        data.Write(bytes);

        data.Write(new byte[4]);

        // Padding is measured from where this pattern started.
        Alignment.PadToAlignment(data, position);
    }

    public void SetPixels(int[] pixels, Rectangle rectangle)
    {
        // The pixel count must equal width times height. Dimensions are then cast to short.
        if (rectangle.Width * rectangle.Height != pixels.Length)
        {
            throw new PsdFormatException2(StringTable.GetString(1522733160));
        }

        Width = (short)rectangle.Width;
        Height = (short)rectangle.Height;

        if (PixelData == null)
        {
            PixelData = new PsdImageResource();
        }

        PixelData.SetPixelData(pixels, rectangle);
    }
}
