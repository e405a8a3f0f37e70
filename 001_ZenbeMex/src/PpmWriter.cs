/// <summary>
/// Writes three chosen bands of an ITabCollection as a pixel file with three bytes per pixel. The
/// constructor checks the bands, opens the stream and writes the header. Visit walks the image in
/// strips of up to 64 rows, and BeginRegion writes each row as interleaved samples at its computed
/// file offset. Begin then pads the file to full size and closes it, so it must come last. cursorX
/// and cursorY carry the image width and height through all of these steps.
/// </summary>
internal sealed class PpmWriter : CellWalker {
    private System.IO.Stream stream;
    private int headerLength;
    private byte[] rowBuffer;
    private int[] levelShifts = new int[3];
    private int[] channels = new int[3];
    private int[] fractionBits = new int[3];
    private IntGrid block = new IntGrid();

    public PpmWriter(INameDescriptor target, ITabCollection source, int red, int green, int blue) {
        // Each band must be an existing item and at most 8 bits wide, so that one sample fits in
        // one output byte.
        if (red < 0 || red >= ((IIndexCollection)source).ItemCount() || green < 0 || green >= ((IIndexCollection)source).ItemCount() || blue < 0 || blue >= ((IIndexCollection)source).ItemCount() || ((IIndexCollection)source).ItemOuterWidth(red) > 8 || ((IIndexCollection)source).ItemOuterWidth(green) > 8 || ((IIndexCollection)source).ItemOuterWidth(blue) > 8) {
            throw new System.ArgumentException("PPM compression is not supported for given data.");
        }
        cursorX = ((IIndexCollection)source).ItemContentWidth(red);
        cursorY = ((IIndexCollection)source).ItemContentHeight(red);
        if (cursorX != ((IIndexCollection)source).ItemContentWidth(green) || cursorX != ((IIndexCollection)source).ItemContentWidth(blue) || cursorY != ((IIndexCollection)source).ItemContentHeight(green) || cursorY != ((IIndexCollection)source).ItemContentHeight(blue)) {
            throw new System.ArgumentException("PPM compression is supported for the loss-less case and for bands of the same size.");
        }
        // After the equal-size check, cursorX and cursorY switch to the document's outer size,
        // which the header and all offsets use.
        cursorX = ((IIndexCollection)source).OuterWidth();
        cursorY = ((IIndexCollection)source).OuterHeight();
        // Refuses a target that is valid and already non-empty.
        if (target.IsValid() && !target.IsEmpty()) {
            throw new System.IO.IOException("The file is inaccessible for writing data.");
        }
        stream = ByteConverter.ajq.adby(target, "PPM output file");
        document = source;
        channels[0] = red;
        channels[1] = green;
        channels[2] = blue;
        fractionBits[0] = source.ItemOuterHeight(red);
        fractionBits[1] = source.ItemOuterHeight(green);
        fractionBits[2] = source.ItemOuterHeight(blue);
        // The minus binds tighter than <<, so this is 1 << (width - 1), which gives 128 for 8
        // bits. It is added to every sample before clamping.
        levelShifts[0] = 1 << ((IIndexCollection)source).ItemOuterWidth(red) - 1;
        levelShifts[1] = 1 << ((IIndexCollection)source).ItemOuterWidth(green) - 1;
        levelShifts[2] = 1 << ((IIndexCollection)source).ItemOuterWidth(blue) - 1;
        // The header is written first so that headerLength is known before any pixel offset is
        // computed.
        WriteHeader();
    }

    public PpmWriter(string path, ITabCollection source, int red, int green, int blue) : this(ProviderRegistry.Resolve(path), source, red, green, blue) { }

    public override void Begin() {
        // Zeros fill the file up to header plus 3 bytes per pixel when the regions left it short.
        // For example, 640×480 with a 15-byte header needs 921615 bytes.
        if (stream.Length != 3 * cursorX * cursorY + headerLength) {
            stream.Seek(stream.Length, System.IO.SeekOrigin.Begin);
            for (int remaining = 3 * cursorX * cursorY + headerLength - (int)stream.Length; remaining > 0; remaining--) stream.WriteByte((byte)0);
        }
        // Closes the stream and clears document, stream and block, so any later region call cannot
        // work.
        stream.Dispose();
        document = null;
        stream = null;
        block = null;
    }

    public override void Release() {
        // BeginRegion allocates the row buffer again when it finds it null.
        rowBuffer = null;
    }

    public override void BeginRegion(int x, int y, int width, int height) {
        int channel, dst, src, value, row, maxValue, levelShift, bits;
        // Shift of the written area inside the file, taken from the first band's item offset minus
        // a ceiling-rounded document inset divided by the tile count.
        int offsetX = ((IIndexCollection)document).ItemLeftOffset(channels[0]) - (int)System.Math.Ceiling((double)document.BottomInset() / (double)((IIndexCollection)document).ColumnTileCount(channels[0]));
        int offsetY = ((IIndexCollection)document).ItemTopOffset(channels[0]) - (int)System.Math.Ceiling((double)document.Gap() / (double)((IIndexCollection)document).RowTileCount(channels[0]));
        // A cached cell array shorter than the row is dropped before the next MeasureRegion
        // request.
        if (block.Cells != null && block.Cells.Length < width) block.Cells = null;
        // The buffer only grows; a row of width pixels needs 3*width bytes.
        if (rowBuffer == null || rowBuffer.Length < 3 * width) rowBuffer = new byte[3 * width];
        for (row = 0; row < height; row++) {
            for (channel = 0; channel < 3; channel++) {
                // Largest value for this band's bit width, 255 for 8 bits; samples are clamped to
                // 0..maxValue.
                maxValue = (1 << ((IIndexCollection)document).ItemOuterWidth(channels[channel])) - 1;
                levelShift = levelShifts[channel];
                block.ahqi = x;
                block.ahqj = y + row;
                block.ahqk = width;
                block.ahql = 1;
                // Requests a one-row block of this band, repeating while the block's ahqo flag
                // stays set.
                do {
                    block = (IntGrid)(object)document.MeasureRegion(block, channels[channel]);
                } while (block.ahqo);
                bits = fractionBits[channel];
                if (bits == 0) {
                    src = block.ahqm + width - 1;
                    // Starts at this channel's slot in the last pixel, 3*(width-1)+channel, and
                    // steps back 3 per pixel so the channels interleave. For width 4, channel 2
                    // starts at 11.
                    dst = 3 * width - 1 + channel - 2;
                    while (dst >= 0) {
                        value = block.Cells[src] + levelShift;
                        // With levelShift 128 and maxValue 255, a sample of -200 gives -72 and is
                        // clamped to 0, and a sample of 200 gives 328 and is clamped to 255.
                        rowBuffer[dst] = (byte)(value < 0 ? 0 : value > maxValue ? maxValue : value);
                        dst -= 3;
                        src--;
                    }
                } else {
                    src = block.ahqm + width - 1;
                    dst = 3 * width - 1 + channel - 2;
                    while (dst >= 0) {
                        // When the band has a nonzero fractionBits count, each cell first goes
                        // through ByteConverter.adbl with that count, then gets the same shift and
                        // clamp.
                        value = ByteConverter.adbl(block.Cells[src], bits) + levelShift;
                        rowBuffer[dst] = (byte)(value < 0 ? 0 : value > maxValue ? maxValue : value);
                        dst -= 3;
                        src--;
                    }
                }
            }
            // Row-major offset of the row's first pixel, 3 bytes per pixel, past the header. With
            // width 640, row 2, column 0 and zero offsets it is headerLength + 3840.
            stream.Seek(headerLength + 3 * (cursorX * (y + offsetY + row) + x + offsetX), System.IO.SeekOrigin.Begin);
            stream.Write(rowBuffer, 0, 3 * width);
        }
    }

    public override void Visit() {
        int tile = document.LeftInset();
        int width = ((IIndexCollection)document).ItemTotalWidth(tile, 0);
        // Strips of 64 rows with a shorter final strip; a 150-row image gives strips at 0, 64 and
        // 128 of 64, 64 and 22 rows.
        for (int height = ((IIndexCollection)document).ItemTotalHeight(tile, 0), y = 0; y < height; y += 64) {
            BeginRegion(0, y, width, height - y < 64 ? height - y : 64);
        }
    }

    private void WriteHeader() {
        // Writes a three-byte opening line, then width and height in decimal separated by byte 32,
        // then five closing bytes. headerLength counts every byte: 640 by 480 gives 3+3+1+3+5 =
        // 15.
        stream.Seek(0L, System.IO.SeekOrigin.Begin);
        stream.WriteByte((byte)80);
        stream.WriteByte((byte)54);
        stream.WriteByte((byte)10);
        headerLength = 3;
        string text = System.Convert.ToString(cursorX);
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        int i = 0;
        for (; i < bytes.Length; i++) {
            stream.WriteByte(bytes[i]);
            headerLength++;
        }
        stream.WriteByte((byte)32);
        headerLength++;
        text = System.Convert.ToString(cursorY);
        bytes = System.Text.Encoding.UTF8.GetBytes(text);
        i = 0;
        for (; i < bytes.Length; i++) {
            stream.WriteByte(bytes[i]);
            headerLength++;
        }
        stream.WriteByte((byte)10);
        stream.WriteByte((byte)50);
        stream.WriteByte((byte)53);
        stream.WriteByte((byte)53);
        stream.WriteByte((byte)10);
        // Covers the line break after the height plus the four closing bytes.
        headerLength += 5;
    }

    public override string ToString() {
        // Diagnostic text showing the dimensions, the three channel indices and the stream.
        return "self.iNbRow (data.bandSrv[0].wiBandSrv)=" + cursorX.ToString() + "\nself.iNbCol (data.bandSrv[0].heBandSrv)=" + cursorY.ToString() + "\nChannels=" + channels[0].ToString() + ", " + channels[1].ToString() + ", " + channels[2].ToString() + "\nself.stream=" + stream.ToString();
    }
}
