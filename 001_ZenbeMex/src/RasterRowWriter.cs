/// <summary>
/// Writes one image component to a file as a text header followed by raw samples of 1, 2 or 4
/// bytes. The constructor deletes any existing file, opens the stream, picks the sample size from
/// the bit depth and writes the header. It also derives the clamp range and zero offset. WriteBlock
/// fetches pixels for a rectangle from the counter set, then offsets, clamps and serialises each
/// row, seeking to the row's spot in the file. WriteAllRows covers the component in strips of 64
/// rows. Finish pads the file to its full expected length and releases the stream, so no other
/// member may be used after it.
/// </summary>
internal sealed class RasterRowWriter : RasterWriterBase
{
    /// <summary>
    /// Samples are clamped to MinValue..MaxValue before they are written.
    /// </summary>
    internal int MaxValue;
    internal int MinValue;
    /// <summary>
    /// Added to every sample before clamping. For an unsigned 8-bit component it is 128, so a pixel
    /// of -128 is written as 0 and a pixel of 127 as 255.
    /// </summary>
    internal int ZeroOffset;
    internal bool IsSigned;
    private int bitDepth;
    private System.IO.Stream stream;
    private int headerLength;
    /// <summary>
    /// When this shift count is nonzero, WriteBlock arithmetically shifts each pixel by it before
    /// applying ZeroOffset.
    /// </summary>
    private int shift;
    private int componentIndex;
    private int bytesPerSample;
    /// <summary>
    /// The row buffer is kept between WriteBlock calls and reallocated only when a wider row needs
    /// more room.
    /// </summary>
    private byte[] rowBuffer;
    private IntRaster raster = new IntRaster();

    public RasterRowWriter(IFontNames document, IExtendedCounterSet counters, int componentIndex, bool isSigned) {
        this.componentIndex = componentIndex;
        // An existing file is deleted first. If the delete fails, an IOException is thrown before
        // anything is opened.
        if ((document.FileExists() && (!document.TryDelete()))) throw new System.IO.IOException(StringTable2.Lookup(-2076514267));
        stream = ErrorReporter2.StreamFactory.edpg(document, StringTable2.Lookup(-2076502406));
        IsSigned = isSigned;
        egfc = counters;
        egfd = ((ICounterSet)egfc).Scale();
        egfe = ((ICounterSet)egfc).Rotate();
        shift = counters.Accumulate(componentIndex);
        bitDepth = ((ICounterSet)egfc).Scale(this.componentIndex);
        // Only bit depths from 1 to 31 are accepted. The stream has already been opened, so it is
        // disposed before the exception is thrown.
        if ((((bitDepth <= 0) || (bitDepth > 31)))) {
            stream.Dispose();
            throw new System.IO.IOException(StringTable2.Lookup(-2076510244));
        }
        // For example, 8 bits gives 1 byte, 12 bits gives 2 bytes and 20 bits gives 4 bytes.
        if ((bitDepth <= 8)) {
            bytesPerSample = 1;
        }
        else if ((bitDepth <= 16)) {
            bytesPerSample = 2;
        }
        else {
            bytesPerSample = 4;
        }

        var sb = new System.Text.StringBuilder();
        // The header text holds the signedness marker, the bit depth, and egfd and egfe, with
        // separators taken from the string table.
        sb.Append(StringTable2.Lookup(-2076514121) + (IsSigned ? StringTable2.Lookup(-2076765598) : StringTable2.Lookup(-2076514142)) + bitDepth.ToString() + StringTable2.Lookup(-2076895500) + egfd.ToString() + StringTable2.Lookup(-2076895500) + egfe.ToString() + StringTable2.Lookup(-2076895631));
        var asBytes = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
        for (int bi = 0; (bi < asBytes.Length); bi++) stream.WriteByte(asBytes[bi]);
        // headerLength is the UTF-8 byte count of the header. It is the base of every seek in
        // WriteBlock and of the length check in Finish.
        headerLength = asBytes.Length;
        // For 8 bits, the signed range is -128 to 127 with a zero offset of 0, and the unsigned
        // range is 0 to 255 with an offset of 128.
        MaxValue = IsSigned ? (1 << (((ICounterSet)egfc).Scale(componentIndex) - 1)) - 1 : (1 << ((ICounterSet)egfc).Scale(componentIndex)) - 1;
        MinValue = IsSigned ? -1 * (1 << (((ICounterSet)egfc).Scale(componentIndex) - 1)) : 0;
        ZeroOffset = IsSigned ? 0 : (1 << (((ICounterSet)egfc).Scale(componentIndex) - 1));
    }

    public RasterRowWriter(string fileName, IExtendedCounterSet counters, int componentIndex, bool isSigned) : this(ProviderRegistry.Resolve(fileName), counters, componentIndex, isSigned) { }
    public override void Finish() {
        // The expected length is the header plus egfd*egfe samples. For a 100x50 component with
        // 2-byte samples and a 20-byte header that is 10020 bytes. Any bytes short of that are
        // filled with zeros; a file that is already long enough is left as it is.
        if ((((long)(headerLength + (egfd * egfe * bytesPerSample))) != stream.Length)) {
            stream.Seek(stream.Length, System.IO.SeekOrigin.Begin);
            for (int i = (int)((headerLength + (egfd * egfe * bytesPerSample)) - stream.Length); (i > 0); i--) stream.WriteByte(((byte)(0)));
        }

        // The stream and the raster are released here, so calling WriteBlock after Finish fails.
        stream.Dispose();
        egfc = null;
        stream = null;
        raster = null;
    }

    public override void ReleaseRowBuffer() {
        rowBuffer = null;
    }

    public override void WriteBlock(int left, int top, int w, int h) {
        int y;
        int position;
        int id = shift;
        raster.Width = left;
        raster.Height = top;
        raster.Stride = w;
        raster.Dpi = h;
        // xOff and yOff shift the block's file position by component values minus a ceiling
        // division of counter-set values.
        int xOff = ((ICounterSet)egfc).Rotate(componentIndex) - ((int)(System.Math.Ceiling(((double)(egfc.Reset())) / ((double)(((ICounterSet)egfc).Measure(componentIndex))))));
        int yOff = ((ICounterSet)egfc).Skew(componentIndex) - ((int)(System.Math.Ceiling(((double)(egfc.Flush())) / ((double)(((ICounterSet)egfc).Offset(componentIndex))))));
        // Pixels too small for w*h are discarded before the fetch.
        if (((raster.Pixels != null) && (raster.Pixels.Length < (w * h)))) raster.Pixels = null;
        // The fetch is repeated for as long as the returned raster reports IsCompressed.
        do {
            raster = ((IntRaster)(egfc.Accumulate(raster, componentIndex)));
        } while (raster.IsCompressed);
        if ((((rowBuffer == null) || (rowBuffer.Length < (bytesPerSample * w))))) rowBuffer = new byte[bytesPerSample * w];
        System.IO.Stream ostream;
        switch (bytesPerSample) {
            case 1:
            {
                ostream = stream;
                for (y = 0; (y < h); y++) {
                    // Each row seeks to headerLength + bytesPerSample*(egfd*(top+yOff+y) + left +
                    // xOff), which lets blocks be written in any order.
                    ostream.Seek(headerLength + (egfd * (top + yOff + y) + left + xOff), System.IO.SeekOrigin.Begin);
                    if ((id == 0)) {
                        // Rows are filled from the right: position starts at the last pixel of row
                        // y (Alignment + y*Offset + w-1) and x counts down to 0.
                        position = (raster.Alignment + (y * raster.Offset) + w - 1);
                        for (int x = (w - 1); (x >= 0); x--) {
                            int val = (raster.Pixels[position] + ZeroOffset);
                            rowBuffer[x] = ((byte)(((val < MinValue) ? MinValue : ((val > MaxValue) ? MaxValue : val))));
                            position--;
                        }
                    }
                    else {
                        position = (raster.Alignment + (y * raster.Offset) + w - 1);
                        for (int x = (w - 1); (x >= 0); x--) {
                            int val = ((ErrorReporter2.ArithmeticShiftInt(raster.Pixels[position], id)) + ZeroOffset);
                            rowBuffer[x] = ((byte)(((val < MinValue) ? MinValue : ((val > MaxValue) ? MaxValue : val))));
                            position--;
                        }
                    }

                    ostream.Write(rowBuffer, 0, w);
                }

                break;
            }

            case 2:
            {
                ostream = stream;
                for (y = 0; (y < h); y++) {
                    ostream.Seek(headerLength + (2 * ((egfd * (top + yOff + y)) + left + xOff)), System.IO.SeekOrigin.Begin);
                    if ((id == 0)) {
                        position = (raster.Alignment + (y * raster.Offset) + w - 1);
                        // x counts down by two per sample. The cast value goes to the later byte
                        // and the value shifted by 8 goes to the byte before it.
                        for (int x = ((w << 1) - 1); (x >= 0); x--) {
                            int val = (raster.Pixels[position] + ZeroOffset);
                            val = ((val < MinValue) ? MinValue : ((val > MaxValue) ? MaxValue : val));
                            rowBuffer[x--] = ((byte)(val));
                            rowBuffer[x] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 8)));
                            position--;
                        }
                    }
                    else {
                        position = (raster.Alignment + (y * raster.Offset) + w - 1);
                        for (int x = ((w << 1) - 1); (x >= 0); x--) {
                            int val = ((ErrorReporter2.ArithmeticShiftInt(raster.Pixels[position], id)) + ZeroOffset);
                            val = ((val < MinValue) ? MinValue : ((val > MaxValue) ? MaxValue : val));
                            rowBuffer[x--] = ((byte)(val));
                            rowBuffer[x] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 8)));
                            position--;
                        }
                    }

                    ostream.Write(rowBuffer, 0, w << 1);
                }

                break;
            }

            case 4:
            {
                ostream = stream;
                for (y = 0; (y < h); y++) {
                    ostream.Seek(headerLength + (4 * ((egfd * (top + yOff + y)) + left + xOff)), System.IO.SeekOrigin.Begin);
                    if ((id == 0)) {
                        position = (raster.Alignment + (y * raster.Offset) + w - 1);
                        // x counts down by four per sample. The cast value goes to the last byte,
                        // and the values shifted by 8, 16 and 24 go to the three bytes before it.
                        for (int x = ((w << 2) - 1); (x >= 0); x--) {
                            int val = (raster.Pixels[position] + ZeroOffset);
                            val = ((val < MinValue) ? MinValue : ((val > MaxValue) ? MaxValue : val));
                            rowBuffer[x--] = ((byte)(val));
                            rowBuffer[x--] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 8)));
                            rowBuffer[x--] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 16)));
                            rowBuffer[x] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 24)));
                            position--;
                        }
                    }
                    else {
                        position = (raster.Alignment + (y * raster.Offset) + w - 1);
                        for (int x = ((w << 2) - 1); (x >= 0); x--) {
                            int val = ((ErrorReporter2.ArithmeticShiftInt(raster.Pixels[position], id)) + ZeroOffset);
                            val = ((val < MinValue) ? MinValue : ((val > MaxValue) ? MaxValue : val));
                            rowBuffer[x--] = ((byte)(val));
                            rowBuffer[x--] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 8)));
                            rowBuffer[x--] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 16)));
                            rowBuffer[x] = ((byte)(ErrorReporter2.ArithmeticShiftInt(val, 24)));
                            position--;
                        }
                    }

                    ostream.Write(rowBuffer, 0, w << 2);
                }

                break;
            }

            // The constructor sets bytesPerSample only to 1, 2 or 4. Any other value throws here.
            default:
            throw new System.IO.IOException(StringTable2.Lookup(-2076510244));
        }
    }

    public override void WriteAllRows() {
        // Strips are at most 64 rows high. A height of 150 gives writes at rows 0, 64 and 128,
        // with heights 64, 64 and 22.
        for (int ti = egfc.Fill(), tw = ((ICounterSet)egfc).Measure(ti, componentIndex), th = ((ICounterSet)egfc).Offset(ti, componentIndex), y = 0; (y < th); y = (y + 64)) {
            WriteBlock(0, y, tw, ((th - y) < 64 ? (th - y) : 64));
        }
    }

    public override string ToString() {
        return StringTable2.Lookup(-2076514087) + (egfd.ToString() + StringTable2.Lookup(-2076896511) + egfe.ToString() + StringTable2.Lookup(-2076514106) + componentIndex.ToString() + StringTable2.Lookup(-2076514071) + bitDepth.ToString() + StringTable2.Lookup(-2076510686) + IsSigned.ToString() + StringTable2.Lookup(-2076514148) + stream.ToString());
    }
}
