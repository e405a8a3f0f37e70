/// <summary>
/// Base for converters that copy a rectangular pixel region from one pixel format to another. Setup
/// must run first: it stores formats, palettes and dithering options, computes the bit and byte
/// positions of the bounds within a source row, and rejects source rows or destination strides that
/// are too short. ConvertRegion then clips a requested area to those bounds, computes the start
/// offset and bytes per row, checks destination space, and hands the block to the subclass's
/// ConvertBlock. ExpandPalette and CreateIndexedMap prepare palettes and index maps for subclasses
/// that need them.
/// </summary>
internal abstract class PixelFormatConverter {
    public ZenviNor.Rectangle Bounds;
    public int LastBit;
    public int LastByte;
    public ZenviNor.PixelDataFormat SourceFormat;
    public int SourceRowLength;
    public int SourceBitsPerPixel;
    public int FirstBit;
    public int FirstByte;
    public int DestHeight;
    public int DestStride;
    public int DestLastByte;
    public ZenviNor.PixelDataFormat DestFormat;
    public int DestBitsPerPixel;
    public int DestWidth;
    public int PixelsPerByte;
    public ZenviNor.IColorPalette SourcePalette;
    public ZenviNor.IColorPalette DestPalette;
    public ZenviNor.DitheringMethods Dithering;
    public ZenviNor.IIndexedColorConverter IndexedConverter;
    public int Threshold;
    public ZenviNor.IColorConverter ColorConverter;
    protected object LoaderContext;
    private int boundsLastDestByte;
    private bool isInitialized;
    protected abstract void ConvertBlock(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int rowBytes);
    /// <summary>
    /// Example with a 4-bit source and bounds Left 3, Right 10: FirstBit 12, LastBit 39, FirstByte
    /// 1, LastByte 4, so a source row needs at least 4 bytes. For an 8-bit destination of width 7,
    /// the stride must be at least (8*7+7)/8 = 7.
    /// </summary>
    public void Setup(int destWidth, int destHeight, int destStride, ZenviNor.IColorPalette sourcePalette, ZenviNor.PixelDataFormat destFormat, ZenviNor.Rectangle bounds, ZenviNor.IColorPalette destPalette, ZenviNor.PixelDataFormat sourceFormat, int sourceRowLength, ZenviNor.DitheringMethods dithering, ZenviNor.IIndexedColorConverter indexedConverter, ZenviNor.IColorConverter colorConverter, int threshold, object loaderContext) {
        DestWidth = destWidth;
        DestHeight = destHeight;
        DestStride = destStride;
        DestFormat = destFormat;
        Bounds = bounds;
        SourceRowLength = sourceRowLength;
        SourceFormat = sourceFormat;
        SourceBitsPerPixel = sourceFormat.BitsPerPixel;
        FirstBit = Bounds.Left * SourceBitsPerPixel;
        LastBit = Bounds.Right * SourceBitsPerPixel - 1;
        FirstByte = FirstBit / 8;
        LastByte = LastBit / 8;
        int requiredRowLength = LastByte - FirstByte + 1;
        LoaderContext = loaderContext;
        if (sourceRowLength < requiredRowLength) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923320343), ResourceStrings2.GetString(-923320322) + requiredRowLength.ToString() + ResourceStrings2.GetString(-923320363));
        }
        DestBitsPerPixel = destFormat.BitsPerPixel;
        int requiredStride = (DestBitsPerPixel * DestWidth + 7) / 8;
        if (destStride < requiredStride) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923320424), ResourceStrings2.GetString(-923320322) + requiredStride.ToString() + ResourceStrings2.GetString(-923320467));
        }
        DestLastByte = (destWidth * SourceBitsPerPixel - 1) / 8;
        boundsLastDestByte = (Bounds.Right * DestBitsPerPixel - 1) / 8;
        // Integer division, so sources above 8 bits per pixel give 0.
        PixelsPerByte = 8 / SourceBitsPerPixel;
        SourcePalette = sourcePalette;
        DestPalette = destPalette;
        Dithering = dithering;
        IndexedConverter = indexedConverter;
        Threshold = threshold;
        ColorConverter = colorConverter;
        // OnInitialized runs before isInitialized is set. The hook sees every field assigned, and
        // if it throws, ConvertRegion still refuses to run.
        OnInitialized();
        isInitialized = true;
    }
    /// <summary>
    /// Returns rowBytes times the clipped height, the byte count checked against the destination.
    /// Returns 0 without converting anything when area does not overlap Bounds.
    /// </summary>
    public int ConvertRegion(ZenviNor.Rectangle area, byte[] source, int sourceOffset, byte[] destination, int destinationOffset) {
        if (!isInitialized) {
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923320523));
        }
        if (source == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923324185));
        }
        // Rejects a negative offset and an offset at or past the end of source.
        if (source.Length - sourceOffset <= 0 || source.Length - sourceOffset > source.Length) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923324180), ResourceStrings2.GetString(-923324175));
        }
        if (destination == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923324204));
        }
        // Rejects a negative offset or one past the end. An offset equal to the length passes here
        // and is left to the capacity check below.
        if (destination.Length - destinationOffset < 0 || destination.Length - destinationOffset > destination.Length) {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923324199), ResourceStrings2.GetString(-923324242));
        }
        int written = 0;
        int height, width, startBit, rowBytes, left, areaLeft, rowOffset, blockOffset;
        string message;
        // Clipping to Bounds drops any part of area outside the configured bounds.
        ZenviNor.Rectangle region = ZenviNor.Rectangle.Intersect(Bounds, area);
        width = region.Width;
        height = region.Height;
        left = region.Left;
        areaLeft = area.Left;
        if (width > 0) {
            if (height > 0) {
                startBit = left * DestBitsPerPixel;
                rowOffset = (region.Top - area.Top) * DestStride;
                // Adds three parts: the byte of the clipped start relative to area.Left, the rows
                // skipped between area.Top and the region top, and the caller's sourceOffset.
                blockOffset = startBit / 8 - areaLeft * DestBitsPerPixel / 8 + rowOffset + sourceOffset;
                rowBytes = CalculateRowBytes(startBit, width, height);
                written = rowBytes * height;
                if (destination.Length - destinationOffset < written) {
                    message = string.Format(ResourceStrings2.GetString(-923324278), (object)written, (object)(destination.Length - destinationOffset));
                    throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923324378), message);
                }
                ConvertBlock(source, blockOffset, startBit, width, height, destination, destinationOffset, rowBytes);
            }
        }
        return written;
    }
    /// <summary>
    /// Pads the palette with zero entries up to 2^bitsPerPixel, so every index the format can hold
    /// has an entry. A palette that is already large enough is returned unchanged. Example: 3
    /// entries at 4 bits become 16, the last 13 being 0.
    /// </summary>
    protected static ZenviNor.IColorPalette ExpandPalette(ZenviNor.IColorPalette palette, int bitsPerPixel) {
        int entriesCount = (int)System.Math.Pow(2d, (double)bitsPerPixel);
        ZenviNor.IColorPalette result = palette;
        if (palette.EntriesCount < entriesCount) {
            int[] entries = palette.Argb32Entries;
            int[] expanded = new int[entriesCount];
            System.Array.Copy(entries, 0, expanded, 0, entries.Length);
            result = new ZenviNor.ColorPalette(expanded);
        }
        return result;
    }
    /// <summary>
    /// Throws when LoaderContext is still in its default state, so Setup must have been given a
    /// context. The converter fills a map from source index to destination index. Any mapped value
    /// at or beyond paletteSize throws, so later lookups into a palette of that size stay in range.
    /// </summary>
    protected byte[] CreateIndexedMap(ZenviNor.IIndexedColorConverter converter, ZenviNor.PixelDataFormat sourceFormat, ZenviNor.PixelDataFormat destFormat, int mapLength, int paletteSize) {
        if (converter == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923324373));
        }
        if (SizeCalculator2.GetInstance().IsDefault(LoaderContext)) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923324368), ResourceStrings2.GetString(-923324411));
        }
        byte[] map = new byte[mapLength];
        converter.FillIndexedtoIndexedMap(map, sourceFormat, destFormat);
        for (int index = 0; index < mapLength; index++) {
            if (map[index] >= paletteSize) {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923323963), ResourceStrings2.GetString(-923323958) + index.ToString() + ResourceStrings2.GetString(-923323982));
            }
        }
        return map;
    }
    protected virtual void OnInitialized() {
    }
    /// <summary>
    /// Computes how many source bytes one row of the block spans; the destination start bit is
    /// turned back into a pixel and then into a source bit. A block that starts at byte 0, ends on
    /// DestLastByte and has more than one row uses the full SourceRowLength. Otherwise, when
    /// destination pixels are wider than source pixels, one byte is dropped when the end byte is
    /// not the last of its ratio group and is not the bounds' last destination byte. Example: 4-bit
    /// to 4-bit, start bit 8 and width 5 span bytes 1 to 3, so 3.
    /// </summary>
    protected int CalculateRowBytes(int startBit, int width, int height) {
        int sourceStartBit = startBit / DestBitsPerPixel * SourceBitsPerPixel;
        int firstByte = sourceStartBit / 8;
        int lastByte = (sourceStartBit + width * SourceBitsPerPixel - 1) / 8;
        int rowBytes = lastByte - firstByte + 1;
        if (firstByte == 0 && (lastByte == DestLastByte && height > 1)) {
            rowBytes = SourceRowLength;
        } else {
            int ratio = DestBitsPerPixel / SourceBitsPerPixel;
            if (ratio > 1) {
                int endByte = (startBit + width * DestBitsPerPixel - 1) / 8;
                if (endByte % ratio < ratio - 1 && endByte != boundsLastDestByte) {
                    rowBytes--;
                }
            }
        }
        return rowBytes;
    }
}
