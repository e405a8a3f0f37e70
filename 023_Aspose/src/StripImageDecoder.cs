/*
 * Decodes strip-organised image data stored as separate planes and returns one interleaved byte
 * buffer for a region. The constructor splits the strip offset and byte-count arrays evenly across
 * planes, giving each plane its own BlockBitReader. ReadPixels loops until position reaches the
 * region's total, decoding one chunk per plane through base.fbs, interleaving the planes, and
 * passing the result to the cursor and the output buffer. YCbCr data that is not JPEG-compressed
 * goes through ReadYCbCrPixels instead. The cursor, resumeRow and needsReset fields carry state
 * between passes and between calls, so a tolerated decode failure makes later passes skip rows and
 * then reposition every reader.
 */
using System;

internal sealed class StripImageDecoder : StreamBase2<BlockStream>
{
    /// <summary>
    /// One reader per plane, each built over that plane's contiguous slice of the strip offsets and
    /// byte counts.
    /// </summary>
    private readonly BlockBitReader[] stripReaders;

    /// <summary>
    /// Rows below this value are skipped after a tolerated decode failure; it is set from
    /// NextSymbol of the plane that came up short and starts at 0, so nothing is skipped at first.
    /// </summary>
    private int resumeRow;

    /// <summary>
    /// When set, the next pass repositions the strip readers and builds a new cursor before
    /// decoding; it is raised after skipped rows and after a tolerated failure.
    /// </summary>
    private bool needsReset;

    /// <summary>
    /// Rebuilt on each restart from the current strip's row count; only ReadYCbCrPixels uses it, to
    /// size and expand planes 1 and 2.
    /// </summary>
    private Gp chroma;

    /// <summary>
    /// Null until the first restart; being a field, its consumed count carries over between
    /// ReadPixels calls and decides when the next restart is due.
    /// </summary>
    private Cursor2 cursor;
    /// <summary>
    /// Holds the expected and shortest lengths so its methods can serve as predicates for
    /// Array.TrueForAll, FindAll and FindIndex.
    /// </summary>
    private sealed class ChunkInfo
    {
        public int ChunkLength;

        public int ChunkLimit;

        internal bool IsChunkLength(int value)
        {
            return value == this.ChunkLength;
        }

        internal bool IsOtherChunkLength(int value)
        {
            return value != this.ChunkLength;
        }

        internal bool IsChunkLimit(int value)
        {
            return value == this.ChunkLimit;
        }
    }

    public StripImageDecoder(BlockStream blockStream, ArrayReader reader, CallContext context, IProcessor processor, ImageRegion region) : base(reader, context, processor, blockStream, region)
    {
        int planeCount = base.d().O;
        ulong[] offsets = ((BufferWiper)blockStream).b.lyy(FieldKind2.StripOffsets);
        // The strip arrays must split evenly into planeCount slices: 12 offsets over 3 planes
        // gives 4 strips per plane, plane 1 taking entries 4 to 7.
        int stripsPerPlane = offsets.Length / planeCount;

        if ((offsets.Length % planeCount) != 0)
        {
            throw new ResultException(string.Format(ResourceStrings.GetString(-1405730137), offsets.Length, ((BufferWiper)blockStream).b.lxr()));
        }

        ulong[] byteCounts = ((BufferWiper)blockStream).b.lyy(FieldKind2.StripByteCounts);
        if ((byteCounts.Length % planeCount) != 0)
        {
            throw new ResultException(string.Format(ResourceStrings.GetString(-1405730085), byteCounts.Length, ((BufferWiper)blockStream).b.lxr()));
        }

        this.stripReaders = new BlockBitReader[planeCount];
        for (int i = 0; i < planeCount; i++)
        {
            // Fresh arrays per plane, because each BlockBitReader receives its own slice rather
            // than the shared field arrays.
            offsets = new ulong[stripsPerPlane];
            byteCounts = new ulong[stripsPerPlane];
            Array.Copy(((BufferWiper)blockStream).b.lyy(FieldKind2.StripOffsets), (i * stripsPerPlane), offsets, 0, stripsPerPlane);
            Array.Copy(((BufferWiper)blockStream).b.lyy(FieldKind2.StripByteCounts), (i * stripsPerPlane), byteCounts, 0, stripsPerPlane);
            this.stripReaders[i] = new BlockBitReader(reader, ((BufferWiper)blockStream).b, ((BufferWiper)blockStream).B, offsets, byteCounts, base.fbv);
        }
    }

    protected override byte[] ReadPixels(ImageRegion region)
    {
        // YCbCr data needs chroma expansion unless it is JPEG or old-style JPEG compressed, so
        // only that case takes the separate path.
        if (((base.d().c == PhotometricInterpretation.Ycbcr && ((BufferWiper)base.fbs).m != TiffCompression.Jpeg) && ((BufferWiper)base.fbs).m != TiffCompression.Ojpeg))
        {
            return this.ReadYCbCrPixels(region);
        }

        byte[] result = this.v(region);
        int resultOffset = 0;
        int total = region.c() * region.t();
        int popCount = base.d().O;
        int position = 0;
        // Plane buffers split the fbx * fbv bytes evenly, so each holds bufferSize / popCount
        // bytes and an interleaved chunk fits back into the single buffer.
        int bufferSize = base.fbx * base.fbv;
        byte[] interleaved = AllocationFactory.Get(AllocationMode.Standard).VViFv<byte>(bufferSize);
        byte[][] planes = new byte[popCount][];
        for (int i = 0; i < popCount; i++)
        {
            planes[i] = AllocationFactory.Get(AllocationMode.Standard).VViFv<byte>((bufferSize / popCount));
        }

        ICancelCheck cancelCheck = CancelProvider.d();

        // Each pass decodes at most one chunk per plane; position only moves through the cursor
        // calls that take it by reference.
        while (position < total)
        {
            if (cancelCheck != null && cancelCheck.RViFd())
            {
                throw new ChainedException(ResourceStrings.GetString(-1405730447));
            }

            int consumed = 0;
            int row = (position / region.c() + region.B());
            bool allComplete;
            // Rows before resumeRow follow a tolerated failure: the cursor advances position
            // without decoding, and if rows remain the readers are repositioned on the next pass.
            if (row < this.resumeRow)
            {
                if (this.cursor != null)
                {
                    this.cursor.ItiFd(total, ref position);
                    if (position == total)
                    {
                        continue;
                    }
                }

                this.needsReset = true;
            }
            else
            {
                bool cursorDone = false;
                if (this.cursor != null)
                {
                    consumed = this.cursor.ItiFd();
                    cursorDone = this.cursor.ItiFd();
                }

                bool restarted = false;
                // A restart happens after a reset, or when the cursor has consumed the whole strip
                // (u bytes per plane) and does not report itself finished.
                if (this.needsReset || ((consumed == this.u * popCount) && !cursorDone))
                {
                    restarted = true;
                    int stripRow = this.stripReaders[0].Advance(row);
                    this.cursor = base.fbs.d(this.evk, base.d(), base.fbw);
                    // The last strip may be short: with B of 100, stripRow 96 and fbv 8, rowCount
                    // is 4; with fbx 30 and 3 planes, u becomes 40 bytes per plane.
                    int rowCount = Math.Min(((BufferWiper)base.fbs).B - stripRow, base.fbv);
                    this.u = ((rowCount * base.fbx) / popCount);
                    this.cursor.ItiFv(stripRow);
                    this.needsReset = false;
                }

                this.cursor.ItiFd(total, ref position);
                if (position < total)
                {
                    StripImageDecoder.ChunkInfo chunk = new StripImageDecoder.ChunkInfo();
                    int[] lengths = new int[popCount];
                    Token2[] tokens = new Token2[popCount];
                    // Bytes to read per plane now, capped by the plane buffer and by what is left
                    // of the strip: with u 40, 90 bytes consumed over 3 planes and an 80-byte
                    // buffer, min(30 + 80, 40) - 30 gives 10.
                    chunk.ChunkLength = Math.Min((this.cursor.ItiFd() / popCount + planes[0].Length), this.u) - this.cursor.ItiFd() / popCount;
                    for (int j = 0; j < popCount; j++)
                    {
                        if (restarted)
                        {
                            // On a restart each plane's reader is moved to the same row as the
                            // cursor before it decodes.
                            _ = this.stripReaders[j].Advance(row);
                        }

                        base.fbs.atiFd(this.stripReaders[j]);
                        tokens[j] = base.fbs.atiFd(planes[j], chunk.ChunkLength);
                        // The returned token's Index is the number of bytes that plane actually
                        // decoded.
                        lengths[j] = tokens[j].Index;
                    }

                    allComplete = Array.TrueForAll(lengths, new Predicate<int>(chunk.IsChunkLength));
                    chunk.ChunkLimit = chunk.ChunkLength;
                    // When some plane came up short, ChunkLimit becomes the smallest short length
                    // so interleaving reads only bytes every plane has.
                    if (!allComplete)
                    {
                        int[] shorter = Array.FindAll(lengths, new Predicate<int>(chunk.IsOtherChunkLength));
                        Array.Sort(shorter);
                        chunk.ChunkLimit = shorter[0];
                    }

                    bool sixteenBit = true;
                    // The two-byte interleave applies only if every sample size is 16; otherwise
                    // samples are interleaved one byte per plane.
                    foreach (ushort bitsPerSample in this.d().N)
                    {
                        if (bitsPerSample != 16)
                        {
                            sixteenBit = false;
                            break;
                        }
                    }

                    if (sixteenBit)
                    {
                        // With three 16-bit planes the output runs p0[0] p0[1] p1[0] p1[1] p2[0]
                        // p2[1] p0[2] and so on, keeping each sample's two bytes together.
                        int index = 0;
                        for (int k = 0; k < chunk.ChunkLimit; k += 2)
                        {
                            for (int l = 0; l < popCount; l++)
                            {
                                interleaved[index++] = planes[l][k];
                                interleaved[index++] = planes[l][k + 1];
                            }
                        }
                    }
                    else
                    {
                        int index = 0;
                        for (int i2 = 0; i2 < chunk.ChunkLimit; i2++)
                        {
                            for (int j2 = 0; j2 < popCount; j2++)
                            {
                                interleaved[index++] = planes[j2][i2];
                            }
                        }
                    }

                    // The full chunk length is written even when interleaving stopped at
                    // ChunkLimit, so the cursor and output advance as they would for a complete
                    // chunk.
                    int written = popCount * chunk.ChunkLength;
                    this.cursor.ItiFd(interleaved, written, total, ref position);
                    IntArrayChunker.B(interleaved, 0L, result, resultOffset, written);
                    resultOffset += written;
                    if (!allComplete)
                    {
                        // The plane whose length equals ChunkLimit is reported; when base.fby
                        // allows it, decoding resumes at that reader's next symbol row instead of
                        // throwing.
                        int failedPlane = Array.FindIndex(lengths, new Predicate<int>(chunk.IsChunkLimit));
                        if ((base.fby != null) && base.fby.g_)
                        {
                            this.resumeRow = this.stripReaders[failedPlane].NextSymbol(row);
                            this.needsReset = true;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405730287), this.stripReaders[failedPlane].GetPosition(), failedPlane, tokens[failedPlane].Label));
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Same pass structure as ReadPixels, but planes 1 and 2 are decoded to chroma's own length and
    /// expanded before a byte-wise interleave.
    /// </summary>
    private byte[] ReadYCbCrPixels(ImageRegion region)
    {
        int popCount = base.d().O;
        int total = region.c() * region.t();
        int bufferSize = base.fbx * base.fbv;
        int position = 0;
        byte[] interleaved = AllocationFactory.Get(AllocationMode.Standard).VViFv<byte>(bufferSize);
        byte[][] planes = new byte[popCount][];
        for (int i = 0; i < popCount; i++)
        {
            planes[i] = AllocationFactory.Get(AllocationMode.Standard).VViFv<byte>((bufferSize / popCount));
        }

        byte[] result = this.v(region);
        int resultOffset = 0;
        ICancelCheck cancelCheck = CancelProvider.d();

        while (position < total)
        {
            if (cancelCheck != null && cancelCheck.RViFd())
            {
                throw new ChainedException(ResourceStrings.GetString(-1405730447));
            }

            int consumed = 0;
            int row = (position / region.c() + region.B());
            if (row < this.resumeRow)
            {
                if (this.cursor != null)
                {
                    this.cursor.ItiFd(total, ref position);
                    if (position == total)
                    {
                        continue;
                    }
                }

                this.needsReset = true;
            }
            else
            {
                bool cursorDone = false;
                if (this.cursor != null)
                {
                    consumed = this.cursor.ItiFd();
                    cursorDone = this.cursor.ItiFd();
                }

                bool restarted = false;
                if (this.needsReset || ((consumed == (this.u * popCount)) && !cursorDone))
                {
                    restarted = true;
                    int stripRow = this.stripReaders[0].Advance(row);
                    this.cursor = base.fbs.d(this.evk, base.d(), base.fbw);
                    int rowCount = Math.Min(((BufferWiper)base.fbs).B - stripRow, base.fbv);
                    this.u = ((rowCount * base.fbx) / popCount);
                    this.cursor.ItiFv(stripRow);
                    this.needsReset = false;
                    // Built after rowCount is known, because its sizes depend on the rows in the
                    // current strip.
                    this.chroma = new Gp(((BufferWiper)base.fbs).b, ((BufferWiper)base.fbs).ay_, rowCount);
                }

                this.cursor.ItiFd(total, ref position);
                if (position < total)
                {
                    int[] lengths = new int[popCount];
                    int[] expected = new int[popCount];
                    Token2[] tokens = new Token2[popCount];
                    int chunkLength = Math.Min((this.cursor.ItiFd() / popCount + planes[0].Length), this.u) - this.cursor.ItiFd() / popCount;
                    for (int i2 = 0; i2 < popCount; i2++)
                    {
                        if (restarted)
                        {
                            _ = this.stripReaders[i2].Advance(row);
                        }

                        base.fbs.atiFd(this.stripReaders[i2]);
                        // Planes 1 and 2 expect chroma.v() bytes; every other plane expects
                        // chunkLength.
                        expected[i2] = ((i2 == 1 || i2 == 2) ? this.chroma.v() : chunkLength);
                        tokens[i2] = base.fbs.atiFd(planes[i2], expected[i2]);
                        lengths[i2] = tokens[i2].Index;
                    }
                    
                    // The first plane whose decoded length differs from its own expected length is
                    // taken as the failed one.
                    bool allComplete = true;
                    int failedPlane = 0;
                    for (int j = 0; j < popCount; j++)
                    {
                        if (lengths[j] != expected[j])
                        {
                            failedPlane = j;
                            allComplete = false;
                            break;
                        }
                    }

                    // On failure only the failed plane's decoded length is interleaved, while
                    // written below still uses chunkLength.
                    int copyLength = allComplete ? chunkLength : lengths[failedPlane];
                    byte[][] expanded = new byte[popCount][];
                    for (int k = 0; k < popCount; k++)
                    {
                        // Expanded chroma planes must hold at least copyLength bytes, since the
                        // loop below indexes every plane up to it.
                        expanded[k] = ((k == 1 || k == 2) ? this.chroma.d(planes[k]) : planes[k]);
                    }

                    for (int l = 0; l < copyLength; l++)
                    {
                        for (int m = 0; m < popCount; m++)
                        {
                            // Byte order is p0[0] p1[0] p2[0] p0[1] p1[1] p2[1] and so on, one
                            // byte per plane per sample.
                            interleaved[l * popCount + m] = expanded[m][l];
                        }
                    }

                    int written = popCount * chunkLength;
                    this.cursor.ItiFd(interleaved, written, total, ref position);
                    IntArrayChunker.B(interleaved, 0L, result, resultOffset, written);
                    resultOffset += written;
                    if (!allComplete)
                    {
                        int failedIndex = failedPlane;
                        if ((base.fby != null) && base.fby.g_)
                        {
                            this.resumeRow = this.stripReaders[failedIndex].NextSymbol(row);
                            this.needsReset = true;
                        }
                        else
                        {
                            throw new ResultException(string.Format(ResourceStrings.GetString(-1405730287), this.stripReaders[failedIndex].GetPosition(), failedIndex, tokens[failedIndex].Label));
                        }
                    }
                }
            }
        }

        return result;
    }
}
