/*
 * Base class for serialisable pixel buffers. It keeps a signed byte array with its geometry:
 * width, height, bits per pixel, bytes per row, line and row counts, and a bottom-up flag. It also
 * holds a synchronised metadata table. Subclasses get overridable hooks for filling a region,
 * locating a row, converting a value and packing a colour. Each setter assigns only when the new
 * value differs from the current one.
 */
using System.Collections;

[Configuration(FormatKind.TypeName)]
internal abstract class PixelBufferBase : ImageDataBase
{
    [Serialized]
    private sbyte[] data;
    [Serialized]
    private int width;
    [Serialized]
    private int height;
    [Serialized]
    private int bitsPerPixel;
    [Serialized]
    private int bytesPerRow;
    [Serialized]
    private int lineCount;
    [Serialized]
    private int rowCount;
    [Serialized]
    private bool bottomUp;
    /// <summary>
    /// Created as a synchronised wrapper so that concurrent callers can add and read entries; a
    /// table passed to SetMetadata is stored as given, without being wrapped.
    /// </summary>
    [Serialized]
    private System.Collections.Hashtable metadata = System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());

    /// <summary>
    /// Leaves every field at its default except the metadata table, which the field initialiser
    /// still creates.
    /// </summary>
    [DefaultConstructor]
    private protected PixelBufferBase()
    {
    }

    public PixelBufferBase(int size, int width, int height, int stride, bool top2topIfNon2d)
    {
        SetBitsPerPixel(size);
        SetBottomUp(top2topIfNon2d);
        // The width argument goes to the row count and the height argument to the line count;
        // GetWidth and GetHeight stay 0, and data stays null, until their setters are called.
        SetRowCount(width);
        SetLineCount(height);
        SetBytesPerRow(stride);
    }

    public Hashtable GetMetadata()
    {
        return metadata;
    }

    protected void SetMetadata(System.Collections.Hashtable newIndex)
    {
        // Compares references, so passing the current table changes nothing, and any other table
        // replaces it even if its contents are equal.
        if (GetMetadata() != newIndex)
        {
            metadata = newIndex;
        }
    }

    public override sbyte[] GetData()
    {
        return this.data;
    }

    public override void SetData(sbyte[] value)
    {
        // Reference comparison again: the array is stored, not copied, so later changes made by
        // the caller are visible through GetData.
        if (this.GetData() != value)
        {
            this.data = value;
        }
    }

    public override int GetWidth()
    {
        return this.width;
    }

    public override void SetWidth(int value)
    {
        if (this.GetWidth() != value)
        {
            this.width = value;
        }
    }

    public override int GetHeight()
    {
        return this.height;
    }

    public override void SetHeight(int value)
    {
        if (this.GetHeight() != value)
        {
            this.height = value;
        }
    }

    public override int GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    public override void SetBitsPerPixel(int value)
    {
        if (this.GetBitsPerPixel() != value)
        {
            this.bitsPerPixel = value;
        }
    }

    public int GetBytesPerRow()
    {
        return this.bytesPerRow;
    }

    public void SetBytesPerRow(int value)
    {
        if (this.GetBytesPerRow() != value)
        {
            this.bytesPerRow = value;
        }
    }

    public int GetLineCount()
    {
        return this.lineCount;
    }

    public void SetLineCount(int value)
    {
        if (this.GetLineCount() != value)
        {
            this.lineCount = value;
        }
    }

    public int GetRowCount()
    {
        return this.rowCount;
    }

    public void SetRowCount(int value)
    {
        if (this.GetRowCount() != value)
        {
            this.rowCount = value;
        }
    }

    public bool IsBottomUp()
    {
        return this.bottomUp;
    }

    public void SetBottomUp(bool value)
    {
        if (this.IsBottomUp() != value)
        {
            this.bottomUp = value;
        }
    }
    #region Methods

    public virtual void FillRegion(int startX, int startY, int width, int height, int[] pixels, int offset, int scansize)
    {
        // Delegates the whole fill to a helper, passing this buffer as the target it writes into.
        YuvPixelHelper.afbl(startX, startY, width, height, pixels, offset, scansize, this);
    }

    public virtual int ComputeOffset(int index)
    {
        // Gives the start offset of a row when each row takes GetRowStride elements; with the
        // default stride, row 3 of a buffer 100 wide starts at 300.
        return index * this.GetRowStride();
    }

    public virtual int GetRowStride()
    {
        // Returns the width, not the stored bytes-per-row value, unless a subclass overrides it.
        return this.GetWidth();
    }

    internal virtual int ToArgb(int i)
    {
        // Identity by default: the value is taken to be ARGB already.
        return i;
    }

    /// <summary>
    /// Returns ARGB representation of specified byte values
    /// </summary>
    /// <param name="blue">Blue component</param>
    /// <param name="green">Green component</param>
    /// <param name="red">Red component</param>
    /// <returns>The color in format 32 bpp ARGB</returns>
    internal virtual int PackArgb(sbyte red, sbyte green, sbyte blue)
    {
        // Red keeps its sign-extended bits above bit 23, but those bits are already set by the
        // alpha mask, and the unchecked cast truncates the result to 32 bits. Green is masked to
        // 16 bits after shifting and blue to 8 bits. For example, red -1, green -128 and blue 5
        // give 0xFFFF8005, which is alpha 255, red 255, green 128 and blue 5.
        return unchecked((int)(0xff000000 
            | (red << 16)
            | ((green << 8) & 0xffff)
            | (blue & 0xff)));
    }

    #endregion
}
