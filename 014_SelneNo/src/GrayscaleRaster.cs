/*
 * Stores a gray image as one signed byte per pixel in a single flat array, with row r starting at
 * r * bytesPerRow + border. maxRowOffset caches GetByteOffset(height) as the exclusive address
 * limit for the checked accessors. SetRows, SetBorder and SetBytesPerRow each recompute it when
 * their value changes. Initialize fixes the geometry and allocates the array. The CopyFrom
 * overloads, CopyRegion and BlendScaled then move pixel bytes between instances. GetRamp turns
 * pixel values into ARGB colours through a table built once per gray-level count and kept in a
 * static cache shared by all instances.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GrayscaleRaster : RasterImageBase
{
    [JsonProperty]
    private static object[] rampCache = new object[0x101];

    /// <summary>
    /// Exclusive end of the addressable pixel area, equal to GetByteOffset(GetHeight()). It must be
    /// recomputed whenever height, border or stride changes.
    /// </summary>
    [JsonProperty]
    private int maxRowOffset;
    [JsonProperty]
    private int[] rampData;
    [JsonProperty]
    private int grayLevels;
    [JsonProperty]
    private int border;
    [JsonProperty]
    private int bytesPerRow;

    [JsonConstructor]
    public GrayscaleRaster()
        : base(1, 0, 0, 0, true)
    {
        SetRampNeeded(true);
    }

    public int GetGrayLevels()
    {
        return grayLevels;
    }

    public void SetGrayLevels(int levels)
    {
        if (GetGrayLevels() != levels)
        {
            // Accepted counts are 2 to 256. The check runs only when the count changes, so passing
            // the current value is a no-op, even 0 on a fresh instance.
            if (levels < 2 || levels > 256)
            {
                throw new System.ArgumentException(
                    string.Format(StringDecoder.DecodeString(312516358), levels));
            }
            grayLevels = levels;
            rampData = null;
        }
    }

    public int GetBorder()
    {
        return border;
    }
    public void SetBorder(int value)
    {
        if (GetBorder() != value)
        {
            border = value;
            // The border shifts every row start, so the end limit moves with it.
            maxRowOffset = GetByteOffset(GetHeight());
        }
    }

    /// <summary>
    /// Looks first in the instance field, then in the static cache slot for the current count. Only
    /// if both are empty does it build a new 256-entry table and store it in both places.
    /// </summary>
    public int[] GetRamp()
    {
        int[] ramp = rampData;
        if (ramp == null)
        {
            int gl = GetGrayLevels();
            ramp = (int[])rampCache[gl];
            if (ramp == null)
            {
                ramp = new int[0x100];
                // Value 0 maps to -1, that is 0xFFFFFFFF, opaque white.
                ramp[0] = -1;
                int startGray = 0xff0000;
                int gray = (gl > 1) ? gl - 1 : 1;
                int i = 1;
                if (gray > 1)
                {
                    // Gray steps down evenly from 0xFF. For 4 levels the delta is 0x550000,
                    // entries 1 and 2 become 0xFFAAAAAA and 0xFF555555, and entry 3 onward is
                    // opaque black. With 2 levels the loop is skipped and every nonzero value maps
                    // to black.
                    int delta = startGray / gray;
                    do
                    {
                        startGray -= delta;
                        sbyte grayLevel = (sbyte)(0xff & (startGray >> 16));
                        // grayLevel is signed, so 0xAA becomes -86 and shifts sign-extend. The
                        // green and blue terms are masked. The sign bits of the red term fall only
                        // in the alpha byte, which 0xff000000 already sets.
                        ramp[i++] = (unchecked((int)0xff000000)
                                     | (grayLevel << 16)
                                     | ((grayLevel << 8) & 0xffff)
                                     | (0xff & grayLevel));
                    } while (i < gray);
                }
                while (i < ramp.Length)
                {
                    ramp[i++] = unchecked((int)0xff000000);
                }
                rampCache[gl] = ramp;
            }
            rampData = ramp;
        }
        return ramp;
    }

    public int GetBytesPerRow()
    {
        return bytesPerRow;
    }

    private void SetBytesPerRow(int value)
    {
        if (GetBytesPerRow() != value)
        {
            bytesPerRow = value;
            maxRowOffset = GetByteOffset(GetHeight());
        }
    }

    /// <summary>
    /// Only widens the border. An equal or smaller value leaves the image untouched.
    /// </summary>
    public void EnlargeBorder(int newBorder)
    {
        if (GetBorder() < newBorder)
        {
            if (GetRawData() != null)
            {
                // Pixels are re-laid into a temporary raster with the wider border, and its array
                // and stride are adopted. The stride is set before SetBorder, so the final
                // maxRowOffset uses both new values.
                GrayscaleRaster copy = new GrayscaleRaster().CopyFrom(this, newBorder);
                SetBytesPerRow(copy.GetStride());
                SetRawData(copy.GetRawData());
                copy.SetRawData(null); // free memory immediately.
            }
            // With no pixel data, only the border value changes.
            SetBorder(newBorder);
        }
    }

    private void SetRows(int rows)
    {
        if (rows != GetHeight())
        {
            SetHeight(rows);
            maxRowOffset = GetByteOffset(
                GetHeight());
        }
    }

    /// <summary>
    /// Returns a copy of this image.
    /// </summary>
    /// <returns>The copy.
    /// </returns>
    public GrayscaleRaster Clone()
    {
        GrayscaleRaster newImage = new GrayscaleRaster();
        newImage.SetBlueOffset(GetBlueOffset());
        newImage.SetBorder(GetBorder());
        newImage.SetRawData(GetRawData());
        newImage.SetGrayLevels(GetGrayLevels());
        newImage.SetGreenOffset(GetGreenOffset());
        // Copied directly, but SetBytesPerRow below recomputes it whenever the stride differs from
        // the new image's initial 0.
        newImage.maxRowOffset = maxRowOffset;
        newImage.SetBitDepth(
            GetBitDepth());
        newImage.SetWidth(GetWidth());
        newImage.SetRampNeeded(IsRampNeeded());
        newImage.SetHeight(GetHeight());
        newImage.SetProperties(GetProperties());
        newImage.SetRedOffset(GetRedOffset());
        newImage.SetBytesPerRow(GetBytesPerRow());
        // Assigned last because SetGrayLevels above clears rampData when the count changes. The
        // ramp array reference is shared with the new image.
        newImage.rampData = rampData;
        return newImage;
    }

    /// <summary>
    /// Returns true if the pixel at the indicated address is unlit (zero) or lies
    /// outside the image data. Code using this method should be very careful about
    /// bounds checking, especially in the Y direction.
    /// </summary>
    /// <param name="address">address of a pixel in the image
    /// </param>
    /// <returns>true if the indicated pixel is unlit
    /// </returns>
    public bool IsEmptyAt(int address)
    {
        // Only the flat address is checked. An x past the row width lands in border bytes or the
        // next row instead of being rejected. Addresses below the border, or at or past
        // maxRowOffset, read as empty.
        if (address >= GetBorder() && address < maxRowOffset) { return GetRawData()[address] == 0; }
        return true;
    }

    /// <summary>
    /// Sets the pixel at the indicated address to the indicated value. Code using
    /// this method should be very careful about bounds checking, especially in the
    /// Y direction.
    /// </summary>
    /// <param name="address">address of a pixel of the image
    /// </param>
    /// <param name="value">value for the indicated pixel.
    /// </param>
    public void SetSample(int address, int value)
    {
        if (address >= GetBorder() && address < maxRowOffset)
        {
            // Only the low byte of value is kept. GetSample masks with 0xff, so 200 is stored as
            // -56 and read back as 200.
            GetRawData()[address] = (sbyte)value;
        }
    }

    /// <summary>
    /// Returns the value of the pixel at the indicated address. Code using
    /// this method should be very careful about bounds checking, especially in the
    /// Y direction.
    /// </summary>
    /// <param name="address">address of a pixel in this image
    /// </param>
    /// <returns>int the value for the pixel at the indicated address
    /// </returns>
    public int GetSample(int address)
    {
        if (address >= GetBorder() && address < maxRowOffset) { return (0xff & GetRawData()[address]); }
        return 0;
    }

    /// <summary>
    /// Adds source pixels into this image at 1/scale resolution. x and y are in source-pixel units,
    /// and each scale-by-scale block of source pixels is summed into one destination pixel. A scale
    /// of 1 uses CopyRegion in add mode instead.
    /// </summary>
    public bool BlendScaled(GrayscaleRaster source, int x, int y, int scale)
    {
        if (scale == 1)
        {
            return CopyRegion(source, x, y, true);
        }
        // Returns false only when the source lies wholly outside the scaled destination. A source
        // with no pixel data still returns true.
        if ((x < (GetWidth() * scale)) &&
            (y < (GetHeight() * scale)) &&
            (((x + source.GetWidth()) >= 0) &&
              ((y + source.GetHeight()) >= 0)))
        {
            if (source.GetRawData() != null)
            {
                int n;
                int srcOffset;
                int gy = y / scale;
                // Floor division that holds for negatives. For x = -3 and scale 2, gx = -1 and rx
                // = -1, corrected to gx = -2 and rx = 1, since -3 = 2 * -2 + 1.
                int ry = y - scale * gy;
                if (ry < 0)
                {
                    gy--;
                    ry += scale;
                }
                int gx = x / scale;
                int rx = x - scale * gx;
                if (rx < 0)
                {
                    gx--;
                    rx += scale;
                }
                for (int ay = 0; ay < source.GetHeight(); ay++)
                {
                    if ((gy >= 0) && (gy < GetHeight()))
                    {
                        int gxx = gx;
                        int rxx = rx;
                        srcOffset = source.GetByteOffset(ay);
                        n = GetByteOffset(gy);
                        for (int ax = 0; ax < source.GetWidth(); ax++)
                        {
                            // Columns mapping outside the destination width are skipped but still
                            // advance rxx, so later columns land in the right place.
                            if ((gxx >= 0) && (gxx < GetWidth()))
                            {
                                // The sum is truncated to a byte. Unlike CopyRegion's add mode, no
                                // clamp to the gray-level maximum is applied.
                                GetRawData()[n + gxx] = (sbyte)(GetRawData()[n + gxx] + source.GetRawData()[srcOffset + ax]);
                            }
                            if (++rxx >= scale)
                            {
                                rxx = 0;
                                gxx++;
                            }
                        }
                    }
                    if (++ry >= scale)
                    {
                        ry = 0;
                        gy++;
                    }
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// With width 10 and border 2, Initialize sets a stride of 12, so row 3 starts at 3 * 12 + 2 =
    /// 38.
    /// </summary>
    public override int GetByteOffset(int row)
    {
        return (row * GetBytesPerRow()) + GetBorder();
    }

    public override int GetStride()
    {
        return GetBytesPerRow();
    }

    /// <summary>
    /// Writes only the width pixels of each row, using the low byte of value. Border bytes keep
    /// their contents.
    /// </summary>
    public void Fill(short value)
    {
        int ra = 0;
        sbyte gb = (sbyte)value;
        for (int y = 0; y < GetHeight(); y++)
        {
            ra = GetByteOffset(y);
            for (int x = 0; x < GetWidth(); x++)
            {
                GetRawData()[ra + x] = gb;
            }
        }
    }
    /// <summary>
    /// Places the source's top-left corner at (x, y) in this image and touches only the overlap.
    /// For x = -2, a source 5 wide and a destination 10 wide: srco = 2, dsto = 0, and the overlap
    /// width is min(10, 3) = 3. With no overlap it writes nothing and returns false.
    /// </summary>
    public bool CopyRegion(GrayscaleRaster source, int x, int y, bool add)
    {
        int m;
        int n;
        int dsto = x > 0 ? x : 0;
        int dsty = y > 0 ? y : 0;
        int srco = x < 0 ? (-x) : 0;
        int srcy = y < 0 ? (-y) : 0;
        int l = GetWidth() - dsto;
        int p = source.GetWidth() - srco;
        int intersectWidth = l < p ? l : p;
        int o = GetHeight() - dsty;
        int rr1 = source.GetHeight() - srcy;
        int intersectHeight = o < rr1 ? o : rr1;
        // The do-while loops below run their body before testing, so they need at least one row
        // and one column, which this check guarantees.
        if ((intersectWidth > 0) && (intersectHeight > 0))
        {
            do
            {
                m = GetByteOffset(dsty++) + dsto;
                n = source.GetByteOffset(srcy++) + srco;
                int count = intersectWidth;
                if (add)
                {
                    sbyte maxGray = (sbyte)(GetGrayLevels() - 1);
                    do
                    {
                        int ra = GetRawData()[m] + source.GetRawData()[n++];
                        // Add mode clamps at grayLevels - 1. With 2 levels, 1 + 1 = 2 is stored as
                        // 1.
                        GetRawData()[m++] = (ra >= GetGrayLevels()) ? maxGray : (sbyte)ra;
                    } while (--count > 0);
                }
                else
                {
                    do
                    {
                        GetRawData()[m++] = source.GetRawData()[n++];
                    } while (--count > 0);
                }
            } while (--intersectHeight > 0);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Discards existing pixels, resets gray levels to 2 and sets the stride to width + border. The
    /// array holds GetByteOffset(height) bytes, so border bytes sit before row 0 and after the last
    /// row. For example, width 4, height 2 and border 1 give stride 5 and 11 bytes, with row 0 at 1
    /// to 4 and row 1 at 6 to 9. A length of 0 allocates nothing.
    /// </summary>
    public GrayscaleRaster Initialize(int height, int width, int borderSize)
    {
        SetRawData(null);
        SetGrayLevels(2);
        SetRows(height);
        SetWidth(width);
        SetBorder(borderSize);
        SetBytesPerRow(GetWidth() + GetBorder());
        int length = GetByteOffset(GetHeight());
        if (length > 0)
        {
            SetRawData(new sbyte[length]);
        }
        return this;
    }
    public GrayscaleRaster CopyFrom(GrayscaleRaster source)
    {
        return CopyFrom(source, 0);
    }

    /// <summary>
    /// Copying from itself never reallocates; it can only enlarge the border. Otherwise the pixel
    /// bytes are copied row by row into a fresh layout whose border bytes are zero.
    /// </summary>
    public GrayscaleRaster CopyFrom(GrayscaleRaster source, int borderSize)
    {
        if (this != source)
        {
            Initialize(source.GetHeight(), source.GetWidth(), borderSize);
            SetGrayLevels(source.GetGrayLevels());
            for (int y = 0; y < GetHeight(); y++)
            {
                int x = GetWidth();
                int to = GetByteOffset(y);
                int fm = source.GetByteOffset(y);
                while (x-- > 0)
                {
                    GetRawData()[to++] = source.GetRawData()[fm++];
                }
            }
        }
        else if (borderSize > GetBorder())
        {
            EnlargeBorder(borderSize);
        }
        return this;
    }
    /// <summary>
    /// Here Bounds2 keeps low x in Right, high x in Left, low y in Bottom and high y in Top, as
    /// GetContentBounds fills it. The result is a bounds-sized image. Areas of bounds outside the
    /// source stay zero.
    /// </summary>
    public GrayscaleRaster CopyFrom(GrayscaleRaster source, Bounds2 bounds, int borderSize)
    {
        if (this == source)
        {
            // Current pixels move into a temporary raster and this instance's array is dropped.
            // The call then repeats with the temporary as source, taking the else branch.
            GrayscaleRaster newImage = new GrayscaleRaster();

            newImage.SetGrayLevels(GetGrayLevels());
            newImage.SetBorder(GetBorder());
            newImage.SetBytesPerRow(GetBytesPerRow());
            newImage.SetWidth(GetWidth());
            newImage.SetRows(GetHeight());
            newImage.SetRawData(GetRawData());
            SetRawData(null);

            this.CopyFrom(newImage, bounds, borderSize);
        }
        else
        {
            Initialize(bounds.Height(), bounds.Width(), borderSize);
            SetGrayLevels(source.GetGrayLevels());

            Bounds2 r = new Bounds2(0, 0, source.GetWidth(), source.GetHeight());
            // Clips bounds to the source extent, then shifts the region into the new image's
            // coordinates.
            r.Intersect(r, bounds);
            r.Offset(-bounds.GetRight(), -bounds.GetBottom());

            if (!r.IsEmpty())
            {
                int yo = 0;
                int yd = 0;
                for (int y = r.GetBottom(); y < r.GetTop(); y++)
                {
                    yo = GetByteOffset(y);
                    yd = source.GetByteOffset(y + bounds.GetBottom()) + bounds.GetRight();
                    for (int x = r.GetRight(); x < r.GetLeft(); x++)
                    {
                        GetRawData()[yo + x] = source.GetRawData()[yd + x];
                    }
                }
            }

        }
        return this;
    }

    /// <summary>
    /// Returns the smallest rectangle containing all lit pixels, or an empty
    /// rectangle if all pixels are unlit.
    /// </summary>
    /// <returns>Bounds2 the smallest rectangle containing all lit pixels, or
    /// an empty rectangle if all pixels are unlit
    /// </returns>
    public Bounds2 GetContentBounds()
    {
        lock (this)
        {
            int width = GetWidth(), height = GetHeight();
            int maxX, pos, maxY,
                rowPos, minX, colPos,
                minY;
            int bpl = GetStride();
            for (maxX = width - 1; maxX >= 0; maxX--)
            {
                // A column is walked by adding the stride, which steps down one row.
                pos = GetByteOffset(0) + maxX;
                int max = pos + bpl * height;
                while ((pos < max) && IsEmptyAt(pos))
                {
                    pos += bpl;
                }
                if (pos < max)
                {
                    break;
                }
            }
            for (maxY = height - 1; maxY >= 0; maxY--)
            {
                rowPos = GetByteOffset(maxY);
                int max = rowPos + width;
                while (rowPos < max && IsEmptyAt(rowPos))
                {
                    rowPos++;
                }
                if (rowPos < max)
                {
                    break;
                }
            }
            for (minX = 0; minX <= maxX; minX++)
            {
                colPos = GetByteOffset(0) + minX;
                int max = colPos + bpl * height;
                while ((colPos < max) && IsEmptyAt(colPos))
                {
                    colPos += bpl;
                }
                if (colPos < max)
                {
                    break;
                }
            }
            for (minY = 0; minY <= maxY; minY++)
            {
                pos = GetByteOffset(minY);
                int max = pos + width;
                while ((pos < max) && IsEmptyAt(pos))
                {
                    pos++;
                }
                if (pos < max)
                {
                    break;
                }
            }
            Bounds2 r = new Bounds2();
            r.SetRight(minX);
            r.SetLeft(maxX);
            r.SetBottom(minY);
            r.SetTop(maxY);
            return r;
        }
    }

    /// <summary>
    /// Gets the ARGB value of the ramp entry for the given gray value.
    /// </summary>
    /// <param name="value">gray value whose colour should be retrieved.
    /// </param>
    /// <returns>ARGB value of the ramp entry for the given gray value.
    /// </returns>
    internal override int ComposeArgb(int value)
    {
        // The value is cut to its low byte and masked into 0 to 255, so 257 looks up entry 1.
        sbyte i = (sbyte)value;
        return GetRamp()[i & 0xff];
    }
    /// <summary>
    /// Only blue is used as the ramp index. Red and green are ignored.
    /// </summary>
    internal override int ComposeArgb(sbyte red, sbyte green, sbyte blue)
    {
        return GetRamp()[blue & 0xff];
    }
}
