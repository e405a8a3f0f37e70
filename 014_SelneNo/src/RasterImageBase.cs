/// <summary>
/// Base for raster images that keep pixels as signed bytes, together with a width, a height, a
/// depth value and offsets for the red, green and blue channels. Json.NET opt-in serialization
/// persists all of these. Every setter writes only when the new value differs from the current one.
/// CopyPixels hands this image to IndexHelper.FillArgbBuffer. GetByteOffset and GetRowStride locate
/// rows, and ComposeArgb packs channels into opaque ARGB integers.
/// </summary>
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract class RasterImageBase : RasterPixelLoaderBase
{
    [Newtonsoft.Json.JsonPropertyAttribute]
    private sbyte[] data;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int imageWidth;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int imageHeight;
    /// <summary>
    /// Written by SetBitDepth and read by GetBitDepth, whatever unit callers put in it.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int bytesPerPixel;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int blueOffset;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int greenOffset;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private int redOffset;
    [Newtonsoft.Json.JsonPropertyAttribute]
    private bool isRampNeeded;
    /// <summary>
    /// Starts as a synchronized Hashtable wrapper, so single reads and writes through it are
    /// serialized across threads. SetProperties can replace it with any table.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Collections.Hashtable properties = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());

    /// <summary>
    /// Json.NET uses this constructor and then fills the fields from the serialized data.
    /// </summary>
    [Newtonsoft.Json.JsonConstructorAttribute]
    private protected RasterImageBase()
    {
    }

    /// <summary>
    /// Width, height and pixel data keep their defaults (0, 0, null) here until SetWidth, SetHeight
    /// and SetRawData assign them.
    /// </summary>
    public RasterImageBase(int bitDepth, int redOffset, int greenOffset, int blueOffset, bool rampNeeded)
    {
        this.SetBitDepth(bitDepth);
        this.SetRampNeeded(rampNeeded);
        this.SetRedOffset(redOffset);
        this.SetGreenOffset(greenOffset);
        this.SetBlueOffset(blueOffset);
    }

    public System.Collections.Hashtable GetProperties()
    {
        return this.properties;
    }

    protected void SetProperties(System.Collections.Hashtable value)
    {
        if (this.GetProperties() != value)
        {
            this.properties = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override sbyte[] GetRawData()
    {
        return this.data;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetRawData(sbyte[] value)
    {
        if (this.GetRawData() != value)
        {
            this.data = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetWidth()
    {
        return this.imageWidth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetWidth(int value)
    {
        if (this.GetWidth() != value)
        {
            this.imageWidth = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetHeight()
    {
        return this.imageHeight;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetHeight(int value)
    {
        if (this.GetHeight() != value)
        {
            this.imageHeight = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetBitDepth()
    {
        return this.bytesPerPixel;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetBitDepth(int value)
    {
        if (this.GetBitDepth() != value)
        {
            this.bytesPerPixel = value;
        }
    }

    public int GetBlueOffset()
    {
        return this.blueOffset;
    }

    public void SetBlueOffset(int value)
    {
        if (this.GetBlueOffset() != value)
        {
            this.blueOffset = value;
        }
    }

    public int GetGreenOffset()
    {
        return this.greenOffset;
    }

    public void SetGreenOffset(int value)
    {
        if (this.GetGreenOffset() != value)
        {
            this.greenOffset = value;
        }
    }

    public int GetRedOffset()
    {
        return this.redOffset;
    }

    public void SetRedOffset(int value)
    {
        if (this.GetRedOffset() != value)
        {
            this.redOffset = value;
        }
    }

    public bool IsRampNeeded()
    {
        return this.isRampNeeded;
    }

    public void SetRampNeeded(bool value)
    {
        if (this.IsRampNeeded() != value)
        {
            this.isRampNeeded = value;
        }
    }

    public virtual void CopyPixels(int x, int y, int width, int height, int[] buffer, int offset, int scansize)
    {
        IndexHelper.FillArgbBuffer(x, y, width, height, buffer, offset, scansize, this);
    }

    public virtual int GetByteOffset(int line)
    {
        return line * this.GetRowStride();
    }

    /// <summary>
    /// By default a row spans exactly width elements of data, whatever the depth value is.
    /// Subclasses can override this.
    /// </summary>
    public virtual int GetRowStride()
    {
        return this.GetWidth();
    }

    /// <summary>
    /// Passes the ARGB value through unchanged unless a subclass overrides it.
    /// </summary>
    internal virtual int ComposeArgb(int argb)
    {
        return argb;
    }

    internal virtual int ComposeArgb(sbyte red, sbyte green, sbyte blue)
    {
        // Shifts bind tighter than &, and & tighter than |, so alpha is fixed at 0xFF. Red's sign
        // extension only reaches bits that alpha already sets, green is masked to 16 bits and blue
        // to 8. For example, red 0x12, green -1 and blue 0x34 give 0xFF12FF34.
        return -16777216 | red << 16 | green << 8 & 65535 | blue & 255;
    }
}
