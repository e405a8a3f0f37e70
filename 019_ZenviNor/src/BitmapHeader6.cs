using System;

internal sealed class BitmapHeader6 : ShallowCopyable
{
    private short flags;
    private short depth;
    private short resolution;
    private long dataSize;
    private int compression;
    private long offset;
    private short reserved;
    private ViewportState2 viewport;
    private bool hasMetadata;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitmapHeader6"/> class.
    /// </summary>
    public BitmapHeader6()
    {
        SetViewport(new ViewportState2());
        // The default header scales sizes by 96, while the sized constructor uses 1440 for both
        // multiplier and divisor.
        this.GetViewport().SetScaleMultiplier((int)Math.Round(96.0d));
    }

    public BitmapHeader6(int width, int length)
    {
        // The viewport must be set before SetWidth and SetHeight, because both read and write
        // through GetViewport.
        this.SetHasMetadata(true);
        var res = new ViewportState2();
        res.SetScaleDivisor(1440);
        res.SetScaleMultiplier((int)Math.Round(1440d));
        this.SetViewport(res);
        SetWidth(width);
        SetHeight(length);
        SetFlags(1);
        SetOffset(0);
        SetCompression(0);
        // Depth 9, flags 1, reserved 0 and a positive data size are what Validate requires for a
        // non-zero flags value. Data size is not set here, so it stays 0.
        SetDepth(9);
        SetResolution(768);
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    public short GetFlags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    public void SetFlags(short value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Gets the depth.
    /// </summary>
    public short GetDepth()
    {
        return this.depth;
    }

    /// <summary>
    /// Sets the depth.
    /// </summary>
    public void SetDepth(short value)
    {
        this.depth = value;
    }

    /// <summary>
    /// Gets the resolution.
    /// </summary>
    public short GetResolution()
    {
        return this.resolution;
    }

    /// <summary>
    /// Sets the resolution.
    /// </summary>
    public void SetResolution(short value)
    {
        this.resolution = value;
    }

    /// <summary>
    /// Gets the data size.
    /// </summary>
    public long GetDataSize()
    {
        return this.dataSize;
    }

    /// <summary>
    /// Sets the data size.
    /// </summary>
    public void SetDataSize(long value)
    {
        this.dataSize = value;
    }

    /// <summary>
    /// Gets the compression.
    /// </summary>
    public int GetCompression()
    {
        return this.compression;
    }

    /// <summary>
    /// Sets the compression.
    /// </summary>
    public void SetCompression(int value)
    {
        this.compression = value;
    }

    /// <summary>
    /// Gets the offset.
    /// </summary>
    public long GetOffset()
    {
        return this.offset;
    }

    /// <summary>
    /// Sets the offset.
    /// </summary>
    public void SetOffset(long value)
    {
        this.offset = value;
    }

    /// <summary>
    /// Gets the reserved value.
    /// </summary>
    public short GetReserved()
    {
        return this.reserved;
    }

    /// <summary>
    /// Sets the reserved value.
    /// </summary>
    public void SetReserved(short value)
    {
        this.reserved = value;
    }

    /// <summary>
    /// Gets the viewport.
    /// </summary>
    public ViewportState2 GetViewport()
    {
        return this.viewport;
    }

    /// <summary>
    /// Sets the viewport.
    /// </summary>
    public void SetViewport(ViewportState2 value)
    {
        this.viewport = value;
    }

    /// <summary>
    /// Gets a value indicating whether metadata is present.
    /// </summary>
    public bool GetHasMetadata()
    {
        return this.hasMetadata;
    }

    /// <summary>
    /// Sets a value indicating whether metadata is present.
    /// </summary>
    public void SetHasMetadata(bool value)
    {
        this.hasMetadata = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    public int GetWidth()
    {
        return this.GetViewport().GetRoundedSize().Width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    public void SetWidth(int value)
    {
        ZenviNor.Size si = GetViewport().GetSize();
        // The width is stored in scaled units, and GetWidth reads it back rounded, so a
        // set-then-get round trip may not return the same value.
        int actualWidth = GetViewport().ScaleToInt(value);
        GetViewport().SetSize(new ZenviNor.Size(actualWidth, si.Height));
        ZenviNor.Rectangle re = GetViewport().GetBounds();
        GetViewport().SetBounds(new ZenviNor.Rectangle(re.Left, re.Top, GetViewport().ScaleToInt(value), re.Height));
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    public int GetHeight()
    {
        return this.GetViewport().GetRoundedSize().Height;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    public void SetHeight(int value)
    {
        ZenviNor.Size si = GetViewport().GetSize();
        GetViewport().SetSize(new ZenviNor.Size(si.Width, GetViewport().ScaleToInt(value)));
        ZenviNor.Rectangle re = GetViewport().GetBounds();
        GetViewport().SetBounds(new ZenviNor.Rectangle(re.Left, re.Top, re.Width, GetViewport().ScaleToInt(value)));
    }

    /// <summary>
    /// Validates the header.
    /// </summary>
    public bool Validate(bool checkViewport)
    {
        // Only flags 1 or 2 pass with the field checks. Flags 0 is valid only when metadata is
        // present, and any other value fails.
        bool isValid = GetFlags() == 1 || GetFlags() == 2;

        if (GetFlags() == 0)
        {
            isValid = GetHasMetadata();
        }
        else
        {
            isValid &= GetDepth() == 9;
            isValid &= GetReserved() == 0;
            isValid &= GetDataSize() > 0;
        }

        // The checksum is checked only when requested and when metadata exists. A mismatch throws
        // instead of returning false.
        if (isValid && (checkViewport && GetHasMetadata()))
        {
            isValid &= GetViewport().IsChecksumValid();
            if (!isValid)
            {
                throw new ZenviNor.CadExceptions.ImageLoadException(ResourceStrings2.GetString(-923761767) + GetViewport().GetChecksum().ToString());
            }
        }
        return isValid;
    }
}
