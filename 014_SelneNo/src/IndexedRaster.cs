using System;

/// <summary>
/// An 8-bit indexed raster whose palette runs from white through shades of gray to black.
/// </summary>
[Configuration(FormatKind.Compact)]
internal sealed class IndexedRaster : PixelBufferBase
{
    /// <summary>
    /// Cached palettes, indexed by palette size.
    /// </summary>
    [Serialized]
    static private readonly int[][] TypeColors;
    /// <summary>
    /// Static constructor.
    /// </summary>
    static IndexedRaster()
    {
        // One slot per palette size 0 to 256; a null slot is filled on first use by GetPalette and
        // then shared by every raster of that size.
        TypeColors = new int[0x101][];
        for (int i = 0; i < TypeColors.Length; i++)
        {
            TypeColors[i] = null;
        }
    }
    /// <summary>
    /// Offset just past the last row of the raster.
    /// </summary>
    [Serialized]
    private int _dataOffset;
    /// <summary>
    /// The palette in use.
    /// </summary>
    [Serialized]
    private int[] _colors;
    /// <summary>
    /// The palette size.
    /// </summary>
    [Serialized]
    private int _maxColors;
    /// <summary>
    /// Offset of the first row in the data array.
    /// </summary>
    [Serialized]
    private int _baseOffset;
    /// <summary>
    /// The row stride in the data array.
    /// </summary>
    [Serialized]
    private int _strideScanline;
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedRaster"/> class.
    /// </summary>
    [DefaultConstructor]
    public IndexedRaster()
        : base(1, 0, 0, 0, true)
    {
        // Rows are stored bottom-up from the start, so a default raster and a clone made from it
        // agree on row order.
        SetBottomUp(true);
    }
    /// <summary>
    /// Returns the palette size. 
    /// </summary>
    /// <returns>Returns the palette size.</returns>
    public int GetPaletteSize()
    {
        return _maxColors;
    }

    /// <summary>
    /// Sets the palette size.
    /// </summary>
    /// <param name="maxColors">The number of colors.</param>
    public void SetPaletteSize(int maxColors)
    {
        if (this.GetPaletteSize() != maxColors)
        {
            // Only sizes 2 to 256 are accepted, which keeps the index into the 257-slot palette
            // cache in range; setting the current size again is a no-op and keeps the cached
            // palette.
            if (maxColors < 2 || maxColors > 256)
            {
                throw new ArgumentException(String.Format("Incorrect number of colors: {0}", maxColors));
            }
            _maxColors = maxColors;
            // Dropping the palette makes GetPalette rebuild or fetch the one for the new size on
            // next use.
            _colors = null;
        }
    }
    /// <summary>
    /// Returns the offset of the first row.
    /// </summary>
    /// <returns>Returns the offset of the first row.</returns>
    public int GetBaseOffset()
    {
        return _baseOffset;
    }
    /// <summary>
    /// Sets the offset of the first row.
    /// </summary>
    /// <param name="baseOffset">The offset of the first row.</param>
    public void SetBaseOffset(int baseOffset)
    {
        if (this.GetBaseOffset() != baseOffset)
        {
            _baseOffset = baseOffset;
            // The end offset depends on the base offset, so it is recomputed whenever the base
            // moves; IsEmptyAt, SetValueAt and GetValueAt bound their index by it.
            _dataOffset = ComputeOffset(GetHeight());
        }
    }
    /// <summary>
    /// Returns the palette as ARGB colors.
    /// </summary>
    /// <returns>Returns the palette as ARGB colors.</returns>
    public int[] GetPalette()
    {
        int[] colors = _colors;
        if (colors == null)
        {
            int colorIndex = this.GetPaletteSize();
            // Palettes are shared between rasters, so entries in a cached array must not be
            // changed by callers.
            colors = TypeColors[colorIndex];
            if (colors == null)
            {
                colors = new int[0x100];
                // Index 0 is always opaque white (-1 is 0xFFFFFFFF).
                colors[0] = -1;
                int gray = 0xFF0000;
                // The steps run from white down toward black. For 5 colors, nColors is 4 and delta
                // is 0x3FFFC0, so gray becomes 0xBF0040, 0x7F0080, 0x3F00C0 and indexes 1 to 3 get
                // components 0xBF, 0x7F, 0x3F.
                int nColors = (colorIndex > 1)? colorIndex - 1 : 1;
                int i = 1;
                if (nColors > 1)
                {
                    int delta = gray / nColors;
                    do
                    {
                        gray -= delta;
                        int comp = (sbyte)((gray >> 16) & 0xff);
                        colors[i++] = unchecked((int)0xff000000 |
                            ((comp << 16) & 0xff0000) |
                            ((comp << 8) & 0xff00) |
                            ((comp << 0) & 0xff));
                    }
                    while (i < nColors);
                }
                // Every index from nColors up to 255 is opaque black, so any byte value maps to a
                // color even beyond the palette size.
                for (; i < colors.Length; i++)
                {
                    colors[i] = unchecked((int)0xff000000);
                }
                TypeColors[colorIndex] = colors;
            }
            _colors = colors;
        }
        return colors;
    }
    /// <summary>
    /// Returns the row stride.
    /// </summary>
    /// <returns>Returns the row stride.</returns>
    public int GetStride()
    {
        return _strideScanline;
    }
    /// <summary>
    /// Sets the row stride.
    /// </summary>
    /// <param name="stride">The row stride.</param>
    private void SetStride(int stride)
    {
        if (this.GetStride() != stride)
        {
            _strideScanline = stride;
            // Changing the stride moves where the last row ends, so the end offset is refreshed as
            // for the base offset.
            _dataOffset = ComputeOffset(GetHeight());
        }
    }
    /// <summary>
    /// Moves the first row to at least the given offset, keeping the content.
    /// </summary>
    /// <param name="newBaseOffset">The new offset of the first row.</param>
    public void EnsureCapacity(int newBaseOffset)
    {
        if (GetBaseOffset() < newBaseOffset)
        {
            if (GetData() != null)
            {
                // The content is copied into a temporary raster laid out with the new base, then
                // its array is taken over and detached from the temporary.
                IndexedRaster nwraster = new IndexedRaster().AssignWithOffset(this, newBaseOffset);
                SetStride(nwraster.GetRowStride());
                SetData(nwraster.GetData());
                nwraster.SetData(null);
            }
            // With no data only the offsets change; nothing is copied.
            SetBaseOffset(newBaseOffset);
        }
    }
    /// <summary>
    /// Sets the height and updates the end offset.
    /// </summary>
    /// <param name="height">The height.</param>
    private void UpdateHeight(int height)
    {
        if (height != this.GetHeight())
        {
            SetHeight(height);
            // The end offset follows the height, so rows beyond a shrunk height become out of
            // range for the index accessors.
            _dataOffset = ComputeOffset(GetHeight());
        }
    }
    /// <summary>
    /// Clones this raster; the data array is shared.
    /// </summary>
    /// <returns>The clone.</returns>
    public IndexedRaster Clone()
    {
        IndexedRaster cloned = new IndexedRaster();
        cloned.SetBytesPerRow(GetBytesPerRow());
        cloned.SetBaseOffset(GetBaseOffset());
        // The data array is shared, so writes through the clone show in this raster and the
        // reverse.
        cloned.SetData(GetData());
        cloned.SetPaletteSize(GetPaletteSize());
        cloned.SetLineCount(GetLineCount());
        // Copied directly because the setters above recompute it from whatever stride and height
        // are set at that moment.
        cloned._dataOffset = _dataOffset;
        cloned.SetBitsPerPixel(GetBitsPerPixel());
        cloned.SetWidth(GetWidth());
        cloned.SetBottomUp(IsBottomUp());
        cloned.SetHeight(GetHeight());
        cloned.SetMetadata(GetMetadata());
        cloned._colors = _colors;
        cloned.SetRowCount(GetRowCount());
        cloned.SetStride(GetStride());
        return cloned;
    }
    /// <summary>
    /// Returns whether the value at the given data index is empty.
    /// </summary>
    /// <param name="index">The index in the data array.</param>
    /// <returns>True if the index is outside the raster or holds zero.</returns>
    public bool IsEmptyAt(int index)
    {
        // Indexes outside the rows between base and end offset count as empty rather than
        // throwing.
        return index < GetBaseOffset() || index >= _dataOffset ||
                    this.GetData()[index] == 0;
    }
    /// <summary>
    /// Changes the value at the given data index.
    /// </summary>
    /// <param name="index">The index in the data array.</param>
    /// <param name="value">The new value.</param>
    public void SetValueAt(int index, int value)
    {
        if (index >= GetBaseOffset() && index < _dataOffset)
        {
            // Only the low byte is kept; values outside 0 to 255 wrap.
            this.GetData()[index] = (sbyte)value;
        }
    }
    /// <summary>
    /// Returns the value at the given data index.
    /// </summary>
    /// <param name="index">The index in the data array.</param>
    /// <returns>Returns the value, or 0 outside the raster.</returns>
    public int GetValueAt(int index)
    {
        if (index >= GetBaseOffset() && index < _dataOffset)
        {
            // Masking reads the signed byte as 0 to 255.
            return 0xff & this.GetData()[index];
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Adds the source values onto this raster, placed at (x, y) and reduced by the scale.
    /// </summary>
    /// <param name="source">The source raster.</param>
    /// <param name="x">The x-coordinate.</param>
    /// <param name="y">The y-coordinate.</param>
    /// <param name="scale">The reduction factor.</param>
    /// <returns>Returns false if the source lies outside this raster.</returns>
    public bool PasteScaled(IndexedRaster source, int x, int y, int scale)
    {
        int xNewMin, coreOrg, saveOrg, yNewMin;
        int p;      // Column index in this raster.
        int coreOrgIntColorsWidth = 0;
        int saveDataLoc;
        int yMax;

        // At scale 1 this is a summing copy that caps sums at the top palette index; the scaled
        // path below wraps sums instead.
        if (scale == 1)
        {
            return CopyFrom(source, x, y, true);
        }

        if (x >= GetWidth() * scale || y >= GetHeight() * scale ||
                x + source.GetWidth() < 0 || y + source.GetHeight() < 0)
        {
            return false;
        }
        if (source.GetData() != null)
        {
            // C# division truncates toward zero, so a negative origin is corrected to a floor. For
            // y = -3 and scale 2, yNewMin is -1 and the remainder starts at 1 rather than -1.
            yNewMin = y / scale;
            coreOrg = y - scale * yNewMin;
            if (coreOrg < 0)
            {
                yNewMin--;
                coreOrg += scale;
            }
            xNewMin = x / scale;
            saveOrg = x - scale * xNewMin;
            if (saveOrg < 0)
            {
                xNewMin--;
                saveOrg += scale;
            }
            // Every scale source rows add into one destination row, and likewise for columns, so
            // each destination value is the sum of up to scale by scale source values.
            for (yMax = 0; yMax < source.GetHeight(); yMax++)
            {
                if (yNewMin >= 0 && yNewMin < GetHeight())
                {
                    p = xNewMin;
                    int corgx = saveOrg;
                    saveDataLoc = source.ComputeOffset(yMax);
                    coreOrgIntColorsWidth = ComputeOffset(yNewMin);
                    for (int xMax = 0; xMax < source.GetWidth(); xMax++)
                    {
                        if (p >= 0 && p < GetWidth())
                        {
                            // The sum wraps within a byte; it is not capped at the palette size.
                            this.GetData()[coreOrgIntColorsWidth + p] = unchecked((sbyte)(this.GetData()[coreOrgIntColorsWidth + p] +
                                                        source.GetData()[saveDataLoc + xMax]));
                        }
                        if (++corgx >= scale)
                        {
                            corgx = 0;
                            p++;
                        }
                    }
                }
                // The row phase advances even when the destination row is outside, so later rows
                // still land in the right place.
                if (++coreOrg >= scale)
                {
                    coreOrg = 0;
                    yNewMin++;
                }
            }
        }
        return true;
    }
    public override int ComputeOffset(int y)
    {
        // Row y starts at y strides past the base offset; rows are laid out in index order
        // regardless of the bottom-up flag.
        return y*GetStride() + GetBaseOffset();
    }
    public override int GetRowStride()
    {
        return GetStride();
    }
    public void FillWith(short value)
    {
        int offset = 0;
        // Only the low byte of the value is stored.
        sbyte sValue = unchecked((sbyte)value);
        for (int y = 0; y < GetHeight(); y++)
        {
            offset = ComputeOffset(y);
            for (int x = 0; x < GetWidth(); x++)
            {
                this.GetData()[offset + x] = sValue;
            }
        }
    }
    /// <summary>
    /// Copies the source raster into this raster at (x, y).
    /// x or y, may be negative.
    /// This version only copies the intersections.
    /// </summary>
    /// <param name="source">The source data.</param>
    /// <param name="x">The x-coordinate.</param>
    /// <param name="y">The y-coordinate.</param>
    /// <param name="sumToCurValue">Whether to sum to current value or simply copy the value.</param>
    /// <returns>Returns false if nothing intersects.</returns>
    public bool CopyFrom(IndexedRaster source, int x, int y, bool sumToCurValue)
    {
        int dst, src;
        // A positive origin offsets the destination; a negative one skips that many source columns
        // or rows instead. For x = -2 copying a 5-wide source into a 4-wide raster, ic is 2, tc is
        // 0 and 3 columns are copied.
        int tc = x > 0 ? x : 0;
        int maxiw = y > 0 ? y : 0;
        int ic = x < 0 ? -x : 0;
        int rowcount = y < 0 ? -y : 0;
        int xcols = GetWidth() - tc;
        int xwidth = source.GetWidth() - ic;
        int xmax = xcols < xwidth ? xcols : xwidth;
        int xrows = GetHeight() - maxiw;
        int ysrcrows = source.GetHeight() - rowcount;
        int yheight = xrows < ysrcrows ? xrows : ysrcrows;
        if ((xmax > 0) && (yheight > 0))
        {
            // The highest palette index, used when a sum would run past the palette.
            sbyte colr = (sbyte)((GetPaletteSize()) - 1);
            do
            {
                dst = ComputeOffset(maxiw++) + tc;
                src = source.ComputeOffset(rowcount++) + ic;
                int qty = xmax;
                if (sumToCurValue)
                {
                    do
                    {
                        int tsum = (GetData()[dst] & 0xff) + (source.GetData()[src++] & 0xff);
                        // This is to make sure it stays within the palette...
                        GetData()[dst++] = tsum < GetPaletteSize() ? (sbyte)tsum : colr;
                    }
                    while (--qty > 0);
                }
                else
                {
                    do
                    {
                        this.GetData()[dst++] = source.GetData()[src++];
                    }
                    while (--qty > 0);
                }
            }
            while (--yheight > 0);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Resets the raster to the given height and width, with the first row at the given
    /// offset and a two-color palette.
    /// </summary>
    /// <param name="height">The height.</param>
    /// <param name="width">The width.</param>
    /// <param name="baseOffset">The offset of the first row.</param>
    /// <returns>IndexedRaster.</returns>
    public IndexedRaster Initialize(int height, int width, int baseOffset)
    {
        // Data is dropped first so a resize never reuses the old array with a layout it was not
        // allocated for.
        SetData(null);
        SetPaletteSize(2);
        UpdateHeight(height);
        SetWidth(width);
        SetBaseOffset(baseOffset);
        // The stride is the width plus the base offset, so each row carries the same gap as
        // precedes the first row.
        SetStride(GetWidth() + GetBaseOffset());
        int nDataSize = ComputeOffset(GetHeight());
        // A zero-sized raster keeps null data; callers must check before indexing.
        if (nDataSize > 0)
        {
            SetData(new sbyte[nDataSize]);
        }
        return this;
    }

    /// <summary>
    /// Makes this raster a copy of the source raster.
    /// </summary>
    /// <param name="source">The source raster object whose parameters are applied to the current IndexedRaster object.</param>
    /// <returns>IndexedRaster.</returns>
    public IndexedRaster Assign(IndexedRaster source)
    {
        return AssignWithOffset(source, 0);
    }
    /// <summary>
    /// Makes this raster a copy of the source raster, with the first row at the given offset.
    /// </summary>
    /// <param name="source">The source raster object whose parameters are applied to the current IndexedRaster object.</param>
    /// <param name="maxBandOffset">The offset of the first row.</param>
    /// <returns>IndexedRaster.</returns>
    public IndexedRaster AssignWithOffset(IndexedRaster source, int maxBandOffset)
    {
        // Assigning to itself copies nothing; it only moves the first row further out if asked,
        // and never closer.
        if (this != source)
        {
            Initialize(source.GetHeight(), source.GetWidth(), maxBandOffset);
            SetPaletteSize(source.GetPaletteSize());
            for (int i = 0; i < GetHeight(); i++)
            {
                int qty = GetWidth();
                int tw = ComputeOffset(i);
                int fw = source.ComputeOffset(i);
                while (qty-- > 0)
                {
                    GetData()[tw++] = source.GetData()[fw++];
                }
            }
        }
        else if (maxBandOffset > GetBaseOffset())
        {
            this.EnsureCapacity(maxBandOffset);
        }
        return this;
    }
    /// <summary>
    /// Makes this raster a copy of the given region of the source raster.
    /// </summary>
    /// <param name="source">The source raster.</param>
    /// <param name="region">The region to copy.</param>
    /// <param name="maxBandOffset">The offset of the first row.</param>
    /// <returns>IndexedRaster.</returns>
    public IndexedRaster AssignRegion(IndexedRaster source, Bounds2 region, int maxBandOffset)
    {
        Bounds2 tempRect;
        if (this == source)
        {
            // When the source is this raster, its data moves to a temporary that keeps the old
            // layout, so the reset by Initialize does not discard the content being copied.
            IndexedRaster copy = new IndexedRaster();
            copy.SetPaletteSize(GetPaletteSize());
            copy.SetBaseOffset(GetBaseOffset());
            copy.SetStride(GetStride());
            copy.SetWidth(GetWidth());
            copy.UpdateHeight(GetHeight());
            copy.SetData(GetData());
            SetData(null);
            AssignRegion(copy, region, maxBandOffset);
        }
        else
        {
            Initialize(region.GetHeight(), region.GetWidth(), maxBandOffset);
            this.SetPaletteSize(source.GetPaletteSize());
            tempRect = new Bounds2(0, 0, source.GetWidth(), source.GetHeight());
            // Only the part of the region inside the source is copied; the result is made relative
            // to the region, and the rest stays zero from the new array.
            tempRect.Intersect(tempRect, region);
            tempRect.Offset(-region.GetLeft(), -region.GetTop());
            if (!tempRect.IsEmpty())
            {
                int i, j;
                int tw = 0, fw = 0;
                for (i = tempRect.GetTop(); i < tempRect.GetBottom(); i++)
                {
                    tw = ComputeOffset(i);
                    fw = source.ComputeOffset(i + region.GetTop()) + region.GetLeft();
                    for (j = tempRect.GetLeft(); j < tempRect.GetRight(); j++)
                    {
                        this.GetData()[tw + j] = source.GetData()[fw + j];
                    }
                }
            }
        }
        return this;
    }

    /// <summary>
    /// Determines the smallest rectangle that holds all non-empty values.
    /// </summary>
    /// <returns>Returns the rectangle with inclusive limits.</returns>
    public Bounds2 ComputeCropRect()
    {
        // Holding the lock keeps other ComputeCropRect calls on this raster from running
        // alongside; it does not stop writes made by other methods.
        lock (this)
        {
            int left, top, right, bottom, i, j;
            int width = this.GetWidth();
            int height = this.GetHeight();
            int stride = GetRowStride();

            // Determine right limit.
            for (right = width - 1; right >= 0; right--)
            {
                i = ComputeOffset(0) + right;
                int columnEnd = i + stride * height;
                while (i < columnEnd && IsEmptyAt(i))
                {
                    i += stride;
                }
                if (i < columnEnd)
                {
                    break;
                }
            }

            // Determine bottom limit.
            for (bottom = height - 1; bottom >= 0; bottom--)
            {
                j = ComputeOffset(bottom);
                int rowEnd = j + width;
                while (j < rowEnd && IsEmptyAt(j))
                {
                    j++;
                }
                if (j < rowEnd)
                {
                    break;
                }
            }

            // Determine left limit.
            for (left = 0; left <= right; left++)
            {
                i = ComputeOffset(0) + left;
                int columnEnd = i + stride * height;
                while (i < columnEnd && IsEmptyAt(i))
                {
                    i += stride;
                }
                if (i < columnEnd)
                {
                    break;
                }
            }

            // Determine top limit.
            for (top = 0; top <= bottom; top++)
            {
                j = ComputeOffset(top);
                int rowEnd = j + width;
                while (j < rowEnd && IsEmptyAt(j))
                {
                    j++;
                }
                if (j < rowEnd)
                {
                    break;
                }
            }

            // Limits are inclusive. With no non-empty value, right and bottom end at -1 and left
            // and top at 0, so left is greater than right.
            Bounds2 returnValue = new Bounds2();
            returnValue.SetLeft(left);
            returnValue.SetRight(right);
            returnValue.SetTop(top);
            returnValue.SetBottom(bottom);
            return returnValue;
        }
    }

    internal override int ToArgb(int index)
    {
        // Narrowing to a signed byte makes indexes 128 to 255 negative, so the array lookup masks
        // it back to 0 to 255.
        sbyte colorIndex = unchecked((sbyte)index);
        return GetPalette()[colorIndex & 0xff];
    }

    internal override int ToArgb(sbyte r, sbyte g, sbyte b)
    {
        return GetPalette()[b & 0xff];
    }
}
