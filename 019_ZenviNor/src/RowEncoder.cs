/*
 * Builds one page of raster data as an in-memory bitmap: SetRowPadding starts a page, works out
 * the scale, the column and row counts and the row size, and writes a header into a fresh
 * MemoryStream through RowWriter. WriteBytes then sends each block of row data to a decoder chosen
 * by the compression mode, or queues per-plane rows in PendingRows to be interleaved on flush.
 * BytesWritten counts header and row bytes together, so subtracting the header's data offset gives
 * the rows already stored, which are checked against RowCount. GetEncodedData flushes leftover
 * rows, and Finish rebuilds the buffer as a single-plane image with its rows reversed and padded,
 * then returns the bytes. SetRowPadding must run before any write, because it creates Header and
 * RowWriter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal class RowEncoder : IImageData {
    /// <summary>
    /// Device supplies origin, cursor, page size and orientation, and is moved down as rows are
    /// written.
    /// </summary>
    protected internal IRenderOptions Device;
    /// <summary>
    /// Device distance covered by one row; used to turn rows into vertical distance in SetStride,
    /// SetChannelCount and AdvanceToBounds.
    /// </summary>
    protected internal float Scale;
    protected internal float Offset;
    /// <summary>
    /// Byte length of one stored row; set by ComputeRowBytes.
    /// </summary>
    protected internal int RowBytes;
    /// <summary>
    /// Set when the width was derived from the device at page start, so Finish can shrink it to the
    /// widest sample count seen.
    /// </summary>
    protected internal bool AutoWidth;
    protected internal int MaxSamples;
    protected internal CompressionMode2 Compression;
    /// <summary>
    /// Includes the header bytes, so row arithmetic subtracts Header.GetDataOffset().
    /// </summary>
    protected internal int BytesWritten;
    protected internal int PageIndex;
    protected internal Offset2D Bounds;
    protected internal byte[] RowBuffer;
    protected internal int LeadingOffset;
    protected internal byte[] EncodedData;
    internal BinaryWriterBase RowWriter;
    protected internal BlockMode Sink;
    internal BitmapHeader3 Header;
    internal ShadingState Parameters;
    /// <summary>
    /// Rows queued by AddRow until a flush writes them as one combined row.
    /// </summary>
    private List<EncodedRow> PendingRows;
    /// <summary>
    /// While true, WriteBytes refuses data once RowCount rows are stored; SetRowPadding clears it
    /// when it derives RowCount itself.
    /// </summary>
    private bool StrictHeight = true;
    protected internal int Resolution = 75;
    /// <summary>
    /// -1 means unset; SetRowPadding then derives it from the device.
    /// </summary>
    protected internal int ColumnCount = -1;
    protected internal int RowCount = -1;
    /// <summary>
    /// -1 means unset; UpdateScale fills or uses these.
    /// </summary>
    protected internal float ResolutionX = -1f;
    protected internal float ResolutionY = -1f;
    /// <summary>
    /// SetBitsPerPixel accepts only 0 or 3; with 3 and a landscape effect, AdjustLeadingOffset
    /// starts from 270.
    /// </summary>
    protected internal int Rotation = 3;
    internal bool ResetAllowed = true;

    public RowEncoder(IRenderOptions device) {
        Initialize();
        Device = device;
    }

    private void Initialize() {
        // Scale and Offset both start from the default resolution of 75; only SetWidth and later
        // page setup change Scale, and Offset is not changed again.
        float scale = LayoutMath.PointsPerCount(Resolution);
        Scale = scale;
        Offset = scale;
        Compression = CompressionMode2.UNENCODED;
        Parameters = new ShadingState(1);
        PendingRows = new List<EncodedRow>();
    }

    public virtual IRenderOptions GetDevice() {
        return Device;
    }

    public virtual void SetDevice(IRenderOptions device) {
        Device = device;
    }

    public virtual int GetWidth() {
        return Resolution;
    }

    public virtual void SetWidth(int resolution) {
        Resolution = resolution;
        // Keeps Scale in step with the new resolution.
        Scale = LayoutMath.PointsPerCount(resolution);
    }

    public virtual int GetHeight() {
        return ColumnCount;
    }

    public virtual void SetHeight(int columns) {
        ColumnCount = columns;
    }

    public virtual int GetBytesPerRow() {
        return GetFlags();
    }

    public virtual int GetStride() {
        return RowCount;
    }

    public virtual void SetStride(int rows) {
        Offset2D origin = Bounds;
        // A zero Bounds falls back to the device origin.
        if (origin.IsZero()) {
            origin = Device.GetOrigin();
        }

        // Clamps rows so they fit between origin Y and the effect height. For example, height 792,
        // origin Y 72 and Scale 0.96 allow 720 / 0.96 = 750 rows, so a request for 800 becomes
        // 750.
        if (rows * Scale > Device.GetEffect().GetHeight() - origin.GetY()) {
            rows = (int)((Device.GetEffect().GetHeight() - origin.GetY()) / Scale);
        }

        RowCount = rows;
    }

    public virtual float GetDpiX() {
        return ResolutionX;
    }

    public virtual void SetDpiX(float resolution) {
        ResolutionX = resolution;
    }

    public virtual float GetDpiY() {
        return ResolutionY;
    }

    public virtual void SetDpiY(float resolution) {
        ResolutionY = resolution;
    }

    public virtual int GetBitsPerPixel() {
        return Rotation;
    }

    public virtual void SetBitsPerPixel(int rotation) {
        // Any other value is ignored silently.
        if (rotation == 0 || rotation == 3) {
            Rotation = rotation;
        }
    }

    public virtual int GetCompression() {
        return (int)Compression;
    }

    public virtual void SetCompression(int mode) {
        Compression = (CompressionMode2)mode;
    }

    public virtual int GetPlanes() {
        return BytesWritten;
    }

    public virtual int GetSamples() {
        return MaxSamples;
    }

    public virtual void SetSamples(int samples) {
        // Keeps the largest value seen; Finish uses it as the real row width when AutoWidth is
        // set.
        MaxSamples = Math.Max(MaxSamples, samples);
    }

    public virtual int GetPageIndex() {
        return PageIndex;
    }

    public virtual int GetDataLength() {
        return LeadingOffset;
    }

    public virtual byte[] GetData() {
        return RowBuffer;
    }

    public virtual void SetData(byte[] buffer) {
        RowBuffer = buffer;
    }

    public virtual Offset2D GetBounds() {
        return Bounds;
    }

    public virtual void SetPalette(Offset2D bounds) {
        Bounds = bounds;
    }

    public void ApplyOptions(TimingCode options) {
        // Values of -10 or less mean "not given". SetRowPadding runs last because it reads the
        // rotation, row count and column count set just before.
        if (options.GetFrames() > -10) {
            SetBitsPerPixel(options.GetFrames());
        }

        if (options.GetTenths() > -10) {
            SetStride(options.GetTenths());
        }

        if (options.GetSeconds() > -10) {
            SetHeight(options.GetSeconds());
        }

        if (options.GetAlpha() > -10) {
            SetRowPadding(options.GetAlpha());
        }
    }

    public virtual BitmapHeader3 GetExtraInfo() {
        return Header;
    }

    public virtual void SetHeader(BitmapHeader3 header) {
        Header = header;
    }

    public virtual float GetScale() {
        return Scale;
    }

    public virtual void SetScale(float scale) {
        Scale = scale;
    }

    internal virtual ShadingState GetParameters() {
        return Parameters;
    }

    internal virtual void SetParameters(ShadingState parameters) {
        Parameters = parameters;
    }

    protected int ComputeRemainingRows() {
        // The row size here comes from bits per pixel times columns, not RowBytes. For example, 24
        // bits and 100 columns give 300 bytes; 900 data bytes means 3 rows written, so RowCount 10
        // leaves 7.
        int rowsWritten = (BytesWritten - Header.GetDataOffset()) / (GetBitsPerPixel3() * ColumnCount / 8);
        return RowCount - rowsWritten;
    }

    protected bool IsFull() {
        return ComputeRemainingRows() < 1;
    }

    internal virtual BinaryWriterBase GetOutputStream() {
        return RowWriter;
    }

    public virtual void WriteBytes(byte[] data, int count, bool flush) {
        WriteBytes(data, 0, count, Compression, flush);
    }

    public virtual int WriteBytes(byte[] data, int offset, int count, CompressionMode2 mode, bool flush) {
        // -1 signals that the page is already full.
        if (IsFull() && StrictHeight) {
            return -1;
        }

        int written = 0;
        try {
            // No data, or a single byte in most encoded modes, repeats the current row buffer as
            // one row.
            if (count == 0 || count == 1 && mode > CompressionMode2.UNENCODED && mode != CompressionMode2.PCL6_UNENCODED) {
                // Clears the buffer first, so an empty unencoded block adds a blank row.
                if (count == 0 && mode == CompressionMode2.UNENCODED) {
                    ResetRowBuffer();
                }

                // GetPadding already adds to BytesWritten, so this path returns before the shared
                // addition below.
                written = GetPadding();
                SetChannelCount(written / RowBytes);
                return written;
            }

            switch (mode) {
                case CompressionMode2.UNENCODED:
                    // Each decoder writes straight to RowWriter and reads this object's state; the
                    // value it returns feeds BytesWritten.
                    written = ByteCopyHelper.CopyToBuffer(this, data, offset, count, RowWriter);
                    break;
                case CompressionMode2.RUN_LENGTH:
                    written = RunLengthDecoder.DecodeRunLength(this, data, offset, count, RowWriter);
                    break;
                case CompressionMode2.TIFF:
                    written = RleDecoder.DecodeRle(this, data, offset, count, RowWriter);
                    break;
                case CompressionMode2.DELTA_ROW:
                    written = RunLengthDecoder4.DecodeBuffer(this, data, offset, count, RowWriter);
                    break;
                case CompressionMode2.EMPTY_ROW:
                    // Writes count blank rows, clamped to the rows remaining.
                    written = WriteEmptyRows(count);
                    break;
                case CompressionMode2.ADAPTIVE:
                    // The buffer is cleared before any chunk is decoded. A block shorter than 3
                    // bytes becomes one blank row, and otherwise written stays 0.
                    ResetRowBuffer();
                    if (data.Length < 3) {
                        written = WriteEmptyRows(1);
                    } else {
                        ChunkDecoder.ReadChunks(this, data, count, RowWriter, flush);
                    }
                    break;
                case CompressionMode2.DUPLICATE_ROW:
                    // Writes the current row buffer count times.
                    written = RepeatRows(count);
                    break;
                case CompressionMode2.PCL6_UNENCODED:
                    written = BlockPadder.PadBlocks(this, data, offset, count, RowWriter);
                    break;
                case CompressionMode2.PCL6_RUN_LENGTH:
                    written = PackBitsDecoder.Decode(this, data, count, RowWriter, flush);
                    break;
                case CompressionMode2.PCL6_DELTA_ROW:
                    DeltaRowDecoder.DecodeRows(this, data, count, RowWriter, flush);
                    break;
                default:
                    // Nothing is written here; the rest of the block is only counted and the
                    // buffer cleared.
                    written = data.Length - offset;
                    ResetRowBuffer();
                    break;
            }

            // With one plane or fewer, each call counts as exactly one row of bytes, whatever the
            // decoder returned.
            if (Header.GetPlanes() <= 1) {
                written = RowBytes;
            }

            BytesWritten += written;
            // A flush writes the queued planes and moves the device down by the rows just added.
            if (flush && PendingRows.Count > 0) {
                FlushPendingRows();
                SetChannelCount(written / RowBytes);
            }

            return written;
        } catch (Exception ex) {
            // Any failure is rethrown as SystemException with the same message, so callers catch a
            // single type.
            throw new SystemException(ex.Message, ex);
        }
    }

    public virtual int GetPadding() {
        int written = RepeatRows(1);
        BytesWritten += written;
        return written;
    }

    public virtual void SetRowPadding(int pageIndex) {
        PageIndex = pageIndex;
        LeadingOffset = 0;
        AdjustLeadingOffset();
        // The page hook runs before the counters are cleared.
        DeviceHooks.BeginPage(this, pageIndex);
        BytesWritten = 0;
        AutoWidth = false;
        MaxSamples = 0;
        try {
            // Later pages take their scale from the requested resolutions; the first page uses 72
            // divided by the device width.
            if (pageIndex > 1) {
                UpdateScale();
            } else {
                Scale = 72f / Device.GetWidth();
            }

            // The width is derived from the leading gap in row units; Abs keeps it positive
            // whichever way the gap is measured.
            if (ColumnCount == -1) {
                SetHeight((int)Math.Abs(LayoutMath.ComputeLeadingGap(Device, this) / Scale));
                AutoWidth = true;
            }

            // Must follow the width being set, since it rounds ColumnCount up to whole bytes.
            ComputeRowBytes();
            // A derived height is clamped by SetStride, and StrictHeight is cleared so that writes
            // past it are not refused.
            if (RowCount == -1) {
                StrictHeight = false;
                SetStride((int)(LayoutMath.ComputeTrailingGap(Device, this) / Scale));
            }

            // A zero-sized page gets no header or writer.
            if (ColumnCount != 0 && RowCount != 0) {
                CreateHeader();
                // The stream starts at the header's computed file size.
                RowWriter = new BinaryWriterBase(new MemoryStream(Header.GetFileSize()));
                // Header bytes are counted here, which is why row counts subtract the data offset.
                BytesWritten += Header.WriteTo(RowWriter);
                ResetRowBuffer();
                // Capacity matches the plane count, the number of rows one flush combines.
                PendingRows = new List<EncodedRow>(Header.GetPlanes());
            }
        } catch (Exception ex) {
            throw new SystemException(ex.Message, ex);
        }
    }

    public virtual byte[] GetPaletteData() {
        byte[] result = GetEncodedData(true);
        Compression = CompressionMode2.UNENCODED;
        PageIndex = 0;
        return result;
    }

    public virtual byte[] GetEncodedData(bool release) {
        return GetEncodedData(true, release);
    }

    public virtual byte[] GetEncodedData(bool finish, bool release) {
        // Only a partly filled plane group is flushed here, and it moves the device one row.
        if (PendingRows.Count != 0 && PendingRows.Count < Header.GetPlanes()) {
            try {
                FlushPendingRows();
                SetChannelCount(1);
            } catch (IOException ex) {
                throw new SystemException(ex.Message, ex);
            }
        }

        // Finish rewrites RowWriter, so the bytes copied below are the final image.
        if (finish) {
            Finish(release);
        }

        if (release) {
            RowBuffer = null;
        }

        // The writer is nulled after copying, so later calls skip this block and return the cached
        // EncodedData.
        if (RowWriter != null) {
            EncodedData = ((MemoryStream)RowWriter.BaseStream).ToArray();
            RowWriter = null;
            DeviceHooks.EndPage(this);
            DeviceHooks.Detach(this);
        }

        // Keeping the buffer leaves RowCount unset, so the next page derives it again.
        if (!release) {
            RowCount = -1;
        }

        return EncodedData;
    }

    internal virtual void ComputeRowBytes() {
        int bits = 1;
        // Plane-indexed data stores each plane as its own 1-bit row.
        if (!GetColorSpace().Equals(ColorMode3.IndexedByPlane)) {
            bits = GetBitsPerPixel3();
        }

        // Rounds up to whole bytes. For example, 1 bit and 100 columns give 12 bytes, 96 < 100, so
        // RowBytes becomes 13 and ColumnCount becomes 104.
        RowBytes = bits * ColumnCount / 8;
        if (RowBytes * 8 / bits < ColumnCount) {
            RowBytes += bits;
        }

        ColumnCount = RowBytes * 8 / bits;
    }

    public int GetFlags() {
        return RowBytes;
    }

    public virtual int ConvertIndex(int rows) {
        int written = WriteEmptyRows(rows);
        BytesWritten += written;
        return written;
    }

    protected internal virtual void AdjustLeadingOffset() {
        // The offset is rebuilt from zero on each page start, then the device orientation is
        // added.
        if (Rotation == 3 && Device.GetEffect().IsLandscape()) {
            LeadingOffset = 270;
        }

        LeadingOffset += Device.GetOrientation();
    }

    public BlockMode GetSink() {
        return Sink;
    }

    public virtual void AddRow(object row) {
        // The cast throws InvalidCastException for anything that is not an EncodedRow.
        PendingRows.Add((EncodedRow)row);
    }

    public IList<EncodedRow> GetRows() {
        return PendingRows;
    }

    public virtual int GetRowSize() {
        // Unlike ComputeRemainingRows, this divides by RowBytes.
        return (BytesWritten - Header.GetDataOffset()) / RowBytes;
    }

    protected internal virtual void CreateHeader() {
        Header = new BitmapHeader3();
        // Both pels-per-meter fields receive the Resolution value unchanged.
        Header.SetHeight(RowCount);
        Header.SetWidth(ColumnCount);
        Header.SetXPelsPerMeter(Resolution);
        Header.SetYPelsPerMeter(Resolution);
        Header.SetBitsPerPixel(1);
        // With a colour table, the bit depth follows its colour count, so 3 colours give 4 bits
        // and a palette padded to match.
        if (Parameters.GetShape() != null) {
            Header.SetPalette(ExpandPalette(Parameters.GetShape().GetColorCount(), Parameters.GetShape()));
            Header.SetBitsPerPixel(ComputeGroupSize(Parameters.GetShape().GetColorCount()));
        }

        // Plane count follows the colour layout; Finish later forces it to 1 for the output.
        if (GetColorSpace().Equals(ColorMode3.IndexedByPlane)) {
            Header.SetPlanes(GetBitsPerPixel3());
        } else if (GetColorSpace().Equals(ColorMode3.DirectByPlane)) {
            Header.SetPlanes(3);
        } else {
            Header.SetPlanes(1);
        }

        Header.SetColorsUsed(Header.GetPalette().GetColors().Length);
        Header.ComputeSizes();
    }

    private void ResetRowBuffer() {
        // A new array replaces the old one, so earlier references to RowBuffer keep their old
        // contents.
        RowBuffer = new byte[RowBytes];
        ArrayHelpers3.Fill(RowBuffer, 0, RowBytes, 0);
    }

    public void SetChannelCount(int rows) {
        // Moves the device position down by the given rows converted to distance.
        LayoutMath.NudgePosition(Device, rows * Scale);
    }

    public virtual int WriteEmptyRows(int rows) {
        if (IsFull()) {
            return 0;
        }

        // Clamps to the rows left. With 5 left and 8 asked, 5 rows are written and 5 * RowBytes
        // returned.
        int remaining = ComputeRemainingRows();
        if (rows > remaining) {
            rows = remaining;
        }

        // The whole buffer is zeroed, so later repeats of the current row are blank too.
        ArrayHelpers3.Fill(RowBuffer, 0, RowBuffer.Length, 0);
        try {
            for (int i = 0; i < rows; i++) {
                RowWriter.Write(RowBuffer, 0, RowBytes);
            }
        } catch (IOException ex) {
            throw new SystemException(ex.Message, ex);
        }

        // BytesWritten is not changed here; ConvertIndex, AdvanceToBounds and WriteBytes add the
        // result themselves.
        return RowBytes * rows;
    }

    internal void AdvanceToBounds() {
        Offset2D origin = Device.GetOrigin();
        float originY = origin.GetY();
        Offset2D cursor = Device.GetCursor();
        // The number of blank rows is the vertical distance from the cursor up to the origin, in
        // row units. If the cursor is below the origin the distance is negative, so the count is
        // clamped to 0 and nothing is written.
        int rows = Math.Max(0, (int)((originY - cursor.GetY()) / Scale));
        // Blank rows pad the page until the origin row is reached.
        BytesWritten += WriteEmptyRows(rows);
    }

    private int RepeatRows(int rows) {
        if (IsFull()) {
            return 0;
        }

        // Same clamping as WriteEmptyRows, but the buffer keeps its contents, so the last decoded
        // row is repeated.
        int remaining = ComputeRemainingRows();
        if (rows > remaining) {
            rows = remaining;
        }

        try {
            for (int i = 0; i < rows; i++) {
                RowWriter.Write(RowBuffer, 0, RowBytes);
            }
        } catch (IOException ex) {
            throw new SystemException(ex.Message, ex);
        }

        return rows * RowBytes;
    }

    private void Finish(bool release) {
        // Only the header was written, so the page is marked empty and nothing is rebuilt.
        if (BytesWritten == Header.GetDataOffset()) {
            ColumnCount = 0;
            RowCount = 0;
            RowBytes = 0;
            return;
        }

        int remaining = ComputeRemainingRows();
        // Shrinks RowCount to the rows actually stored (SetStride also applies its page clamp).
        SetStride(RowCount - remaining);
        int bits = 1;
        if (!GetColorSpace().Equals(ColorMode3.IndexedByPlane)) {
            bits = GetBitsPerPixel3();
        }

        // Stride of rows in the first-pass buffer, worked out before AutoWidth changes RowBytes.
        // For example, 24 bits and 300 bytes give 300 / 24 * 24 = 300; with 3 planes each plane
        // row is multiplied by 4.
        int sourceStride = RowBytes / bits * ComputeGroupSize(GetBitsPerPixel3());
        // The auto-derived width shrinks to the widest sample count recorded, rounded to whole
        // bytes.
        if (AutoWidth) {
            SetHeight(8 * MaxSamples / bits);
            ComputeRowBytes();
        }

        try {
            if (RowWriter != null) {
                EncodedData = ((MemoryStream)RowWriter.BaseStream).ToArray();
            }

            BytesWritten = 0;
            // The header is rebuilt with the final sizes and a single plane, since combined planes
            // are now packed into each pixel.
            CreateHeader();
            Header.SetPlanes(1);
            RowWriter = new BinaryWriterBase(new MemoryStream(Header.GetFileSize()));
            BytesWritten += Header.WriteTo(RowWriter);
            int padding = 0;
            // Each output row is padded to a multiple of 4 bytes. For example, 30 bytes get 2
            // padding bytes and become 32.
            int rowLength = RowBytes / bits * Header.GetBitsPerPixel();
            if (rowLength % 4 > 0) {
                padding = 4 - rowLength % 4;
            }

            // Rows are copied from last to first, reversing their order in the output.
            for (int row = RowCount - 1; row > -1; row--) {
                byte[] line = new byte[rowLength + padding];
                Array.Copy(EncodedData, Header.GetDataOffset() + row * sourceStride, line, 0, rowLength);
                RowWriter.WriteRaw(line, 0, line.Length);
                BytesWritten += rowLength + padding;
            }
        } catch (Exception ex) {
            throw new SystemException(ex.Message, ex);
        }
    }

    private int FlushPendingRows() {
        int written = 0;
        try {
            if (PendingRows.Count > 0) {
                // A single queued row is written as is; two or more are interleaved by
                // EncodeBatch.
                if (PendingRows.Count == 1) {
                    EncodedRow row = PendingRows[0];
                    byte[] data = row.GetData();
                    // Swaps channels only for a marked shape with per-pixel colour that is not
                    // gray.
                    if (Parameters.GetShape().IsMarked()
                        && GetColorSpace().Equals(ColorMode3.DirectByPixel)
                        && !Parameters.GetTransform().Equals(ColorModel3.Gray)) {
                        data = BitConverterUtil.SwapChannels(data, RowBytes);
                    }

                    RowWriter.Write(data, 0, data.Length);
                    written = row.GetData().Length;
                } else {
                    written = EncodeBatch();
                }
            }
        } finally {
            // The queue is cleared even when writing fails, so the same rows are never flushed
            // twice.
            PendingRows.Clear();
        }

        return written;
    }

    public virtual int EncodeBatch() {
        bool mismatch = false;
        // Each plane row is converted in place, and the result must hold 8 entries per row byte.
        for (int i = 0; i < PendingRows.Count; i++) {
            byte[] bits = BitConverterUtil.ToBitArray(PendingRows[i].GetData());
            PendingRows[i].SetData(bits);
            if (bits.Length / 8 != RowBytes) {
                mismatch = true;
            }
        }

        // The message lists each row's index and byte length, then the expected RowBytes.
        if (mismatch) {
            StringBuilder message = new StringBuilder(ResourceStrings2.GetString(-922789496));
            for (int j = 0; j < PendingRows.Count; j++) {
                message.Append(ResourceStrings2.GetString(-922789506));
                message.Append(j);
                message.Append(ResourceStrings2.GetString(-922789567));
                message.Append(PendingRows[j].GetData().Length / 8);
                message.Append(',');
            }

            message.Append(ResourceStrings2.GetString(-922789545));
            message.Append(RowBytes);
            throw new SystemException(message.ToString());
        }

        // Three planes are padded to a group of four; other counts keep their own size.
        int group = ComputeGroupSize(PendingRows.Count);
        if (group < PendingRows.Count) {
            group = PendingRows.Count;
        }

        // One entry per column per plane, before repacking.
        byte[] interleaved = new byte[ColumnCount * group];
        for (int column = 0; column < ColumnCount; column++) {
            for (int plane = 0; plane < group; plane++) {
                // Missing leading planes are zero, and the real planes follow in reverse queue
                // order. With 3 rows: plane 0 = 0, plane 1 = row 2, plane 2 = row 1, plane 3 = row
                // 0.
                int missing = group - PendingRows.Count;
                if (plane < missing) {
                    interleaved[column * group + plane] = 0;
                } else {
                    interleaved[column * group + plane] = PendingRows[PendingRows.Count - 1 - (plane - missing)].GetData()[column];
                }
            }
        }

        byte[] packed = BitConverterUtil.RepackBits(interleaved, interleaved.Length, 1);
        RowWriter.Write(packed, 0, packed.Length);
        // Scales the packed length from the padded group down to the real plane count.
        return packed.Length / group * PendingRows.Count;
    }

    internal BinaryWriterBase GetRowWriter() {
        return RowWriter;
    }

    protected internal void UpdateScale() {
        float scaleX;
        // For each axis, -1 means unknown. An unknown resolution with a known count stores the
        // device gap as the resolution; with both unknown the factor is 1.
        if (ResolutionX == -1f) {
            if (ColumnCount == -1) {
                scaleX = 1f;
            } else {
                ResolutionX = LayoutMath.ComputeLeadingGap(Device, this);
                scaleX = ColumnCount / ResolutionX;
            }
        } else if (ColumnCount == -1) {
            scaleX = LayoutMath.ComputeLeadingGap(Device, this) / ResolutionX;
        } else {
            scaleX = ResolutionX / ColumnCount;
        }

        float scaleY;
        if (ResolutionY == -1f) {
            if (RowCount == -1) {
                scaleY = 1f;
            } else {
                ResolutionY = LayoutMath.ComputeTrailingGap(Device, this);
                scaleY = RowCount / ResolutionY;
            }
        } else if (RowCount == -1) {
            scaleY = LayoutMath.ComputeTrailingGap(Device, this) / ResolutionY;
        } else {
            scaleY = ResolutionY / RowCount;
        }

        // Used only from SetRowPadding for pages after the first.
        ApplyScale(scaleX, scaleY);
    }

    protected internal virtual void ApplyScale(float scaleX, float scaleY) {
        // The smaller factor is kept, so both axes share one scale.
        Scale = Math.Min(scaleX, scaleY);
    }

    protected internal virtual ColorMode3 GetColorSpace() {
        return Parameters.GetBinding();
    }

    protected internal virtual int GetBitsPerPixel3() {
        int bits = Parameters.GetRepeat();
        // With no repeat value or with per-pixel colour, bits are slot times channels, for example
        // 8 * 3 = 24, or 8 for gray.
        if (bits == 0 || GetColorSpace().Equals(ColorMode3.DirectByPixel)) {
            int channels = 3;
            if (Parameters.GetTransform().Equals(ColorModel3.Gray)) {
                channels = 1;
            }

            bits = Parameters.GetSlot() * channels;
        }

        return bits;
    }

    public float GetOffset() {
        return Offset;
    }

    public virtual int GetRowsWritten() {
        return GetRowSize();
    }

    internal void ResetIfAllowed() {
        // Clearing the sizes makes the next page derive them again, unless DisableReset has been
        // called.
        if (ResetAllowed) {
            ColumnCount = -1;
            RowCount = -1;
            RowBytes = 0;
        }
    }

    internal void DisableReset() {
        ResetAllowed = false;
    }

    internal RowEncoder CloneWith(GridLayout layout) {
        // BytesWritten, Header and the row queue start fresh in the copy.
        RowEncoder copy = new RowEncoder(layout);
        copy.Parameters = (ShadingState)Parameters.Clone();
        copy.ResolutionY = ResolutionY;
        copy.SetDpiX(ResolutionX);
        copy.RowCount = RowCount;
        copy.Sink = Sink;
        copy.PageIndex = PageIndex;
        copy.Rotation = Rotation;
        copy.Resolution = Resolution;
        copy.LeadingOffset = LeadingOffset;
        copy.Scale = Scale;
        copy.Bounds = Bounds;
        // The copy shares the same writer object, so writes from either go to one stream.
        copy.RowWriter = RowWriter;
        copy.ColumnCount = ColumnCount;
        copy.RowBytes = RowBytes;
        return copy;
    }

    internal int ComputeGroupSize(int count) {
        // Groups of 3 are widened to 4.
        if (count == 3) {
            return 4;
        }

        return count;
    }

    private ColorTableBase ExpandPalette(int count, ColorTableBase table) {
        // A 3-colour table gets 8 extra black entries to match the 4-bit depth from
        // ComputeGroupSize.
        if (count == 3) {
            List<Color5> colors = new List<Color5>(table.GetColors());
            for (int i = 0; i < 8; i++) {
                colors.Add(new Color5(0, 0, 0));
            }

            return new VersionedItems(colors.ToArray(), 4);
        }

        return table;
    }

    /// <summary>
    /// One queued plane row and the encoder that made it; EncodeBatch replaces its data with the
    /// converted form.
    /// </summary>
    public sealed class EncodedRow {
        private IImageData Owner;
        internal byte[] Data;

        internal EncodedRow(IImageData owner, byte[] data) {
            SetOwner(owner);
            Data = data;
        }

        private void SetOwner(IImageData owner) {
            Owner = owner;
        }

        internal byte[] GetData() {
            return Data;
        }

        internal void SetData(byte[] data) {
            Data = data;
        }

        internal IImageData GetOwner() {
            return Owner;
        }
    }
}
