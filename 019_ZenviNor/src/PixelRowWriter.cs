/// <summary>
/// Converts a rectangular region of packed source pixel rows into a target buffer and leaves the
/// per-format conversion to subclasses through ConvertRows. Configure must run first: it stores the
/// geometry, formats, palettes and helpers in public fields, derives the bit and byte edges of the
/// clip rectangle, and validates the strides. It then calls OnConfigured and sets the flag that
/// both public WriteRegion overloads check. Each WriteRegion intersects the requested rectangle
/// with the clip rectangle, computes the source byte offset and the output row length, and passes
/// the rows to ConvertRows. The planar overload first interleaves its channel planes into one
/// buffer.
/// </summary>
internal abstract class PixelRowWriter
{
    /// <summary>
    /// Area on the target surface to draw into
    /// </summary>
    public ZenviNor.Rectangle ClipRectangle;

    /// <summary>
    /// Bit offset from begin of a surface line to last drawn bit
    /// </summary>
    public int RightEdge;

    /// <summary>
    /// Byte index of the last drawn byte in a surface line
    /// </summary>
    public int LastByteIndex;

    /// <summary>
    /// Target surface format
    /// </summary>
    public ColorValue TargetFormat;

    /// <summary>
    /// Byte count of a full surface line
    /// </summary>
    public int RowByteCount;

    /// <summary>
    /// Size of a pixel in the target surface in bits
    /// </summary>
    public int BitsPerPixel;

    /// <summary>
    /// Bit offset from begin of a surface line to first drawn bit
    /// </summary>
    public int LeftEdge;

    /// <summary>
    /// Byte index of the first drawn byte in a surface line
    /// </summary>
    public int FirstByteIndex;

    /// <summary>
    /// Set in Configure from the drawDataOffset argument.
    /// </summary>
    public int TargetWidth;

    /// <summary>
    /// Width of a data line in bytes
    /// </summary>
    public int TargetStride;

    /// <summary>
    /// Byte index of a surface line end
    /// </summary>
    public int LastTargetByte;

    /// <summary>
    /// Source surface format
    /// </summary>
    public ColorValue SourceFormat;

    /// <summary>
    /// Size of a pixel in the source surface in bits
    /// </summary>
    public int SourceBitsPerPixel;

    /// <summary>
    /// Source surface width in pixels
    /// </summary>
    public int SourceWidth;

    /// <summary>
    /// Pixels stored in one byte of the target surface
    /// </summary>
    public int PixelsPerByte;

    /// <summary>
    /// Source color palette
    /// </summary>
    public ZenviNor.IColorPalette SourcePalette;

    /// <summary>
    /// Target color palette
    /// </summary>
    public ZenviNor.IColorPalette TargetPalette;

    /// <summary>
    /// Specifies nonlinear transformation of color values to perform Gamma correction
    /// </summary>
    public ColorConverter3 GammaCurve;

    /// <summary>
    /// Set from Configure's rprov argument. ReadValidatedBytes takes its copier as a parameter
    /// rather than reading this field.
    /// </summary>
    public IByteCopier ByteCopier;

    /// <summary>
    /// Size of data to color conversion cache in bytes
    /// </summary>
    public int CacheSize;

    /// <summary>
    /// Kept from Configure's dataRange argument.
    /// </summary>
    public IBlockTransformer BlockTransformer;

    /// <summary>
    /// Index of the source byte that holds the last bit of the clip rectangle's right column.
    /// CalculateByteCount compares against it before shrinking a stride.
    /// </summary>
    private int lastSourceByte;

    /// <summary>
    /// Set only as the last step of Configure, after validation and OnConfigured. A first Configure
    /// call that throws therefore leaves it false, and both public WriteRegion overloads keep
    /// rejecting calls.
    /// </summary>
    private bool configured;

    /// <summary>
    /// Context from Configure's rangeData argument. ReadValidatedBytes resolves its root owner
    /// flags.
    /// </summary>
    protected object ownerContext;

    /// <summary>
    /// Subclass hook that converts height rows of width pixels, read from data at srcByteOffset,
    /// into toData at toOffset with stride bytes per output row. srcBitOffset is the absolute bit
    /// position of the first pixel in a source line.
    /// </summary>
    protected abstract void ConvertRows(byte[] data, int srcByteOffset, int srcBitOffset, int width, int height, byte[] toData, int toOffset, int stride);

    /// <summary>
    /// Prepare conversion for given parameters. 
    /// Provided to speed up actual conversion if may of the same type
    /// </summary>
    public void Configure(
        int toStride, 
        int drawDataOffset, 
        int bufferStride,
        ZenviNor.IColorPalette fromPalette, 
        ColorValue fromFormat,
        ZenviNor.Rectangle fromRect,
        ZenviNor.IColorPalette toPalette,
        ColorValue toFormat,
        int drawFullHeight, 
        ColorConverter3 gammaCurve, 
        IByteCopier rprov,
        IBlockTransformer dataRange, 
        int cacheSize,
        object rangeData)
    {
        // The parameter names do not line up with the fields: drawFullHeight becomes RowByteCount,
        // toStride becomes SourceWidth, drawDataOffset becomes TargetWidth and bufferStride
        // becomes TargetStride.
        this.RowByteCount = drawFullHeight;
        this.SourceWidth = toStride;
        this.TargetWidth = drawDataOffset;
        this.ClipRectangle = fromRect;
        this.TargetStride = bufferStride;
        this.SourceFormat = fromFormat;
        this.TargetFormat = toFormat;
        this.BitsPerPixel = toFormat.GetComponentSum();
        // Edges are bit positions within a line. With 4 bits per pixel and a clip from Left 3 to
        // Right 10, LeftEdge is 12, RightEdge is 39, FirstByteIndex is 1 and LastByteIndex is 4,
        // so drawWidth is 4 bytes.
        this.LeftEdge = this.ClipRectangle.Left * this.BitsPerPixel;
        this.RightEdge = this.ClipRectangle.Right * this.BitsPerPixel - 1;
        this.FirstByteIndex = this.LeftEdge / 8;
        this.LastByteIndex = this.RightEdge / 8;
        var drawWidth = this.LastByteIndex - this.FirstByteIndex + 1;
        this.ownerContext = rangeData;
        // A full target row must hold at least the bytes that the clip rectangle touches.
        if (drawFullHeight < drawWidth)
	{
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697162), ResourceStrings2.GetString(-923320322) + drawWidth.ToString() + ResourceStrings2.GetString(-923320363));
	}

        this.SourceBitsPerPixel = this.SourceFormat.GetComponentSum();
        // Bytes needed for one source row, rounded up. For example, 3 pixels at 4 bits give (12 +
        // 7) / 8 = 2 bytes; bufferStride must be at least this.
        var minPalOrDataSize = (this.SourceBitsPerPixel * this.SourceWidth + 7) / 8;
        if (bufferStride < minPalOrDataSize)
	{
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697157), ResourceStrings2.GetString(-923320322) + minPalOrDataSize.ToString() + ResourceStrings2.GetString(-923320467));
	}

        // Uses the toStride argument with the target bit size. CalculateByteCount compares against
        // this value to detect rows that span a whole line.
        this.LastTargetByte = (toStride * this.BitsPerPixel - 1) / 8;
        this.lastSourceByte = (this.ClipRectangle.Right * this.SourceBitsPerPixel - 1) / 8;

        // Integer division gives 8 for 1-bit pixels, 2 for 4-bit pixels, 1 for 8-bit pixels and 0
        // for wider ones. A format whose components sum to zero throws DivideByZeroException here.
        this.PixelsPerByte = 8 / this.BitsPerPixel;
        this.SourcePalette = fromPalette;
        this.TargetPalette = toPalette;
        this.GammaCurve = gammaCurve;
        this.ByteCopier = rprov;
        this.CacheSize = cacheSize;
        this.BlockTransformer = dataRange;

        // Runs after every field is set, so an override can precompute from them, but before
        // configured becomes true.
        this.OnConfigured();

        this.configured = true;
    }

    /// <summary>
    /// Convert image data
    /// </summary>
    public int WriteRegion(ZenviNor.Rectangle fromRect, byte[] data, int offset, byte[] toData, int toOffset)
    {
        if (!this.configured )
	{
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923320523));
	}

        if (data == null)
	{
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697216));
	}

        // Rejects an offset at or past the end of data. The second test catches a negative offset,
        // because data.Length - offset then exceeds data.Length.
        if (data.Length - offset <= 0 || data.Length - offset > data.Length)
	{
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697195), ResourceStrings2.GetString(-923324175));
	}

        if (toData == null)
	{
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697190));
	}

        // Same test for toOffset, except that toOffset equal to toData.Length passes. A region
        // that needs bytes still fails the size check further down.
        if (toData.Length - toOffset < 0 || toData.Length - toOffset > toData.Length)
	{
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697233), ResourceStrings2.GetString(-923324242));
	}

		int drawn = 0;
		// Only the part of fromRect inside the clip rectangle is drawn. An empty intersection
		// writes nothing and returns 0.
		ZenviNor.Rectangle draw = ZenviNor.Rectangle.Intersect(this.ClipRectangle, fromRect);
		int width = draw.Width;
		int height = draw.Height;
		int fromx = draw.Left;
		int drxl = fromRect.Left;
		if (width > 0) {
			if (height > 0) {
				int bitoffset = fromx * this.SourceBitsPerPixel;
				int src_y_offset = (draw.Top - fromRect.Top) * this.TargetStride;
				// The offset is relative to fromRect's own left column, plus the skipped rows at
				// TargetStride bytes each. Example with a 4-bit source, fromRect.Left 2, draw.Left
				// 5, one skipped row, TargetStride 10 and offset 0: 20/8 - 8/8 + 10 + 0 = 2 - 1 +
				// 10 = 11.
				int src_byte_offset = bitoffset / 8 - drxl * this.SourceBitsPerPixel / 8 + src_y_offset + offset;
				// stride is the output byte count per row. toData must have stride times height
				// bytes free after toOffset.
				int stride = this.CalculateByteCount(bitoffset, width, height);
				drawn = stride * height;
				if (toData.Length - toOffset < drawn) {
					string @as = string.Format(ResourceStrings2.GetString(-923324278), drawn, toData.Length - toOffset);
					throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697228), @as);
				}
			
	            ConvertRows(data, src_byte_offset, bitoffset, width, height, toData, toOffset, stride);
            }
		}

		// Number of bytes written, or 0 when nothing intersects.
		return drawn;
    }


    /// <summary>
    /// Convert image data stored as separate channel planes
    /// </summary>
    public int WriteRegion(ZenviNor.Rectangle fromRect, byte[][] dataset, int datasetOffset, byte[] toData, int toOffset, int toStride)
    {
        if (!this.configured)
        {
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923320523));
        }

        if (dataset == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697223));
        }

        // Only plane 0 is checked against datasetOffset.
        if (dataset[0].Length - datasetOffset <= 0 || dataset[0].Length - datasetOffset > dataset[0].Length)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697266), ResourceStrings2.GetString(-923324175));
        }

        if (toData == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697261));
        }

        if (toData.Length - toOffset < 0 || toData.Length - toOffset > toData.Length)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697256), ResourceStrings2.GetString(-923324242));
        }

		int drawn = 0;
		ZenviNor.Rectangle draw = ZenviNor.Rectangle.Intersect(this.ClipRectangle, fromRect);
		int width = draw.Width;
		int height = draw.Height;
		int fromx = draw.Left;
		int drxl = fromRect.Left;

		if (width > 0) {
			if (height > 0) {
				// Offsets and stride are derived as in the packed overload. toStride is the row
				// length of each source plane.
				int bitoffset = fromx * this.SourceBitsPerPixel;
				int src_y_offset = (draw.Top - fromRect.Top) * this.TargetStride;
				int src_byte_offset = bitoffset / 8 - drxl * this.SourceBitsPerPixel / 8 + src_y_offset + datasetOffset;
				int stride = this.CalculateByteCount(bitoffset, width, height);
				drawn = stride * height;
				// Passes the clipped rectangle to the virtual planar WriteRegion, which
				// interleaves the planes and then calls ConvertRows.
				WriteRegion(draw, dataset, src_byte_offset, bitoffset, width, height, toData, toOffset, stride, toStride);
            }
		}

		return drawn;
    }

    /// <summary>
    /// Expands the palette to the given number of bits per entry
    /// </summary>
    protected static ZenviNor.IColorPalette ExpandPalette(ZenviNor.IColorPalette fromPalette, int inclusiveMaxValue)
    {
        // inclusiveMaxValue is used as a bit count, so 4 gives 2^4 = 16 entries.
        int pVal = (int)System.Math.Pow(2, inclusiveMaxValue);
        ZenviNor.IColorPalette pColors = fromPalette;
        // A palette that is already large enough is returned unchanged. A smaller one is copied
        // into a new palette whose extra entries are zero.
        if (fromPalette.EntriesCount < pVal)
        {
            int[] prev = fromPalette.Argb32Entries;
            int[] nextv = new int[pVal];
            System.Array.Copy(prev, 0, nextv, 0, prev.Length);
            pColors = new ZenviNor.ColorPalette(nextv);
        }
        return pColors;
    }

    protected byte[] ReadValidatedBytes(IByteCopier fromRef, ColorValue fromFormat, ColorValue toFormat, int nbUnits, int maxVal)
    {
        byte[] draft = new byte[nbUnits];

        if (fromRef == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697299));
        }
        ByteFlags lockCode = ByteFlags.None;
        // Flags come from the root owner of the Configure context when one was given. With no
        // context, or with flags None, the license state must be Licensed or the call throws
        // before any copying.
        if (ownerContext != null)
        {
            lockCode = HierarchyHelper.GetRootOwner(ownerContext);
        }
        if (lockCode == ByteFlags.None && XmlNameMapper.GetLicenseState() != CompressionType4.Licensed)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923697294), ResourceStrings2.GetString(-923324411));
        }
        // The copier fills draft by converting from fromFormat to toFormat. Every byte must then
        // be below maxVal: with maxVal 16, a byte of 16 throws, and the message includes its
        // index.
        fromRef.Copy(draft, fromFormat, toFormat);
        for (int pos = 0; pos < nbUnits; pos++)
        {
            if (draft[pos] >= maxVal)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923697337), ResourceStrings2.GetString(-923323958) + pos.ToString() + ResourceStrings2.GetString(-923323982));
            }
        }
        return draft;
    }

    protected virtual void WriteRegion(
		ZenviNor.Rectangle draw,
		byte[][] data, 
		int srcByteOffset, 
		int srcBitOffset, 
		int width,
		int height, 
		byte[] toData, 
		int toOffset, 
		int stride, 
		int toStride)
    {
        int from_line;
        int to_row_offset;
        // Holds the number of channels in the source format, one per plane.
        int row_stride_in_bits= SourceFormat.GetComponentCount();
        // Sized so that rows spaced TargetStride apart start at srcByteOffset, which is the start
        // offset ConvertRows receives.
        byte[] extracted = new byte[srcByteOffset + this.TargetStride * height];
        // Reads each plane starting at draw.Top rows of toStride bytes, plus srcByteOffset.
        from_line = srcByteOffset + draw.Top * toStride;
        to_row_offset = srcByteOffset;

        for(int y = 0; y < height; ++y)
		{

			int to_offset = to_row_offset;
            for(int x = 0; x < width; ++x)
			{
                for (int row = 0; row < row_stride_in_bits;  ++row)
				{
                    // Writes each pixel's channels next to each other, one byte per plane. With
                    // three channels, x = 0 fills bytes 0 to 2 of the row and x = 1 fills bytes 3
                    // to 5.
                    extracted[to_offset++] = data[row][from_line + x];
				}
            }
			from_line += toStride;
            to_row_offset += this.TargetStride;
        }

        ConvertRows(extracted, srcByteOffset, srcBitOffset, width, height, toData, toOffset, stride);
    }

    /// <summary>
    /// Empty by default. An override can prepare state from the fields that Configure has just
    /// filled.
    /// </summary>
    protected virtual void OnConfigured()
    {
    }

    protected int CalculateByteCount(int bit, int width, int height)
    {
        // Converts the source bit offset to a pixel index and then to a target bit offset. With an
        // 8-bit source and a 4-bit target, bit 40 gives pixel 5 and firstbit 20; a width of 3 then
        // gives lastbyte 3 and stride 2.
        int firstbit = bit / this.SourceBitsPerPixel * this.BitsPerPixel;
        int firstbyte = firstbit / 8;
        int lastbit = (firstbit + width * this.BitsPerPixel - 1) / 8;
        int lastbyte = lastbit;
        var stride = lastbyte - firstbyte + 1;
        // When a multi-row region covers a target line from byte 0 to LastTargetByte, each output
        // row takes the full RowByteCount, padding included.
        if (firstbyte == 0 && lastbyte == this.LastTargetByte && height > 1)
	    {
            stride = this.RowByteCount;
	    }
        else
	    {
            // dfstep is the ratio of source to target bits per pixel. With 8 and 4 bits it is 2: a
            // last source byte of 6 (6 % 2 = 0) drops one byte from the stride unless it equals
            // lastSourceByte, while 7 keeps the count.
            int dfstep = this.SourceBitsPerPixel / this.BitsPerPixel;
            if (dfstep > 1)
	        {
                int fbit = (bit + width * this.SourceBitsPerPixel - 1) / 8;
                if (fbit % dfstep < dfstep - 1)
	            {
					if (fbit != this.lastSourceByte)
					{
						stride--;
					}
                }
            }
	    }

        return stride;
    }
}
