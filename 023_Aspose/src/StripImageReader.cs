/*
 * Decodes a planar strip image, where each sample plane is stored as its own run of strips. The
 * constructor splits the StripOffsets and StripByteCounts arrays evenly across the planes and
 * builds one DataSource per plane. Decode picks DecodeSubsampled when this.v() is true and
 * DecodeStrips otherwise. Both methods loop until every pixel of the rectangle is written. On each
 * pass they either fill rows with the background colour or read the same span from every plane,
 * interleave the bytes and pass them to the strip buffer, which advances the written counter. The
 * fields corruptedUntilRow, resetRequired, stripBuffer and ewa carry state between passes and
 * between Decode calls.
 */
using System;

/// <summary>
/// Decodes an image made up of strips.
/// </summary>
internal sealed class StripImageReader : DecoderBase3<TiffImage2>
{
    #region Fields

    /// <summary>
    /// The copy step that receives the decoded pixels.
    /// </summary>
    private readonly CopyStepBase copyStep;

    /// <summary>
    /// One strip data source for each sample plane.
    /// </summary>
    private readonly DataSource[] sampleSources;

    /// <summary>
    /// Per-strip decoding options.
    /// </summary>
    private readonly int[][] stripOptions;

    /// <summary>
    /// The filter applied to decoded pixels, if any.
    /// </summary>
    private readonly PostFilter postFilter;

    /// <summary>
    /// Rows before this one are filled with the background colour.
    /// </summary>
    private int corruptedUntilRow;

    /// <summary>
    /// The buffer of the strip currently being decoded.
    /// </summary>
    private StripBuffer stripBuffer;

    /// <summary>
    /// Whether the strip buffer has to be recreated.
    /// </summary>
    private bool resetRequired;

    /// <summary>
    /// The converter for subsampled chroma planes.
    /// </summary>
    private ChromaTileConverter chromaConverter;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="StripImageReader"/> class.
    /// </summary>
    /// <param name="image">The image information.</param>
    /// <param name="source">The source data to be read from.</param>
    /// <param name="copyStep">The copy step that receives the decoded pixels.</param>
    /// <param name="bounds">The region to decode.</param>
    /// <param name="bufferFactory">The buffer factory.</param>
    public StripImageReader(
        TiffImage2 image,
        ByteSource2 source,
        CopyStepBase copyStep,
        IntRect bounds,
        BufferFactory3 bufferFactory)
        : base(image, source, bounds, bufferFactory)
    {
        this.copyStep = copyStep;

        ulong[] stripOffsets;
        ulong[] stripByteCounts;

        int stripsPerSample;
        int i;

        int samplesPerPixel = this.d().O;

        stripOffsets = ((FilterParameters)image).b.mfy(TiffTag.StripOffsets);
        // Integer division gives the strips each plane owns. For example, 12 offsets and 3 samples
        // give 4 strips per plane, while 13 offsets fail the remainder check below and throw.
        stripsPerSample = stripOffsets.Length / samplesPerPixel;
        if (stripOffsets.Length % samplesPerPixel != 0)
        {
            throw new DetailedException(string.Format(ResourceCache.Lookup(596688791), stripOffsets.Length, ((FilterParameters)image).b.mer()));
        }

        stripByteCounts = ((FilterParameters)image).b.mfy(TiffTag.StripByteCounts);
        // Only the remainder is checked here. The copy loop takes stripsPerSample entries per
        // plane, a count taken from StripOffsets, so this array needs at least as many entries as
        // StripOffsets.
        if (stripByteCounts.Length % samplesPerPixel != 0)
        {
            throw new DetailedException(string.Format(ResourceCache.Lookup(596688875), stripByteCounts.Length, ((FilterParameters)image).b.mer()));
        }

        // One data source per sample plane, each holding its share of the strips.
        sampleSources = new DataSource[samplesPerPixel];
        // Plane i gets the slice starting at i * stripsPerSample. With 4 strips per plane, plane 2
        // gets entries 8 to 11, so the planes are expected to follow each other in the tag arrays.
        for (i = 0; i < samplesPerPixel; i++)
        {
            stripOffsets = new ulong[stripsPerSample];
            stripByteCounts = new ulong[stripsPerSample];
            // The full arrays are fetched again from mfy because the locals were just replaced by
            // the per-plane slices.
            Array.Copy(
                ((FilterParameters)image).b.mfy(TiffTag.StripOffsets), i * stripsPerSample, stripOffsets, 0, stripsPerSample);
            Array.Copy(
                ((FilterParameters)image).b.mfy(TiffTag.StripByteCounts), i * stripsPerSample, stripByteCounts, 0, stripsPerSample);
            sampleSources[i] = new DataSource(source, ((FilterParameters)image).b, ((FilterParameters)image).B, stripOffsets, stripByteCounts, evu);
        }

        stripOptions = FilterParameters.d(this.d());

        // The post filter is created only when evx is null or evx.n_ is true. Otherwise it stays
        // null, and ReleaseResources and DecodeSubsampled check for that.
        if (evx == null || evx.n_)
        {
            postFilter = this.u(this.d(), bounds, evx);
        }
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets a value indicating whether the image uses 64-bit offsets.
    /// </summary>
    protected override bool IsBigTiff
    {
        get
        {
            return DecoderBase3<TiffImage2>.m(copyStep, evr);
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Decodes the given region.
    /// </summary>
    /// <param name="rect">The region to decode.</param>
    public override void Decode(IntRect rect)
    {
        if (this.v())
        {
            this.DecodeSubsampled(rect);
            return;
        }

        this.DecodeStrips(rect);
    }

    /// <summary>
    /// Gets the size of a strip offset in bytes.
    /// </summary>
    /// <returns>8 for 64-bit offsets; otherwise, 4.</returns>
    public override ulong GetOffsetSize()
    {
        // The result follows IsBigTiff, which also decides whether DecodeStrips builds long or int
        // pixels.
        return IsBigTiff ? 8UL : 4UL;
    }

    /// <summary>Releases the resources used by this object.</summary>
    protected override void ReleaseResources()
    {
        if (this.postFilter != null)
        {
            this.postFilter.Dispose();
        }

        base.ReleaseResources();
    }

    /// <summary>
    /// Decodes a region whose sample planes all have the full resolution.
    /// </summary>
    /// <param name="rect">The region to decode.</param>
    private void DecodeStrips(IntRect rect)
    {
        // IsBigTiff is read once here, so the pixel array type and the strip buffer built below
        // stay consistent for the whole call.
        bool bigTiff = IsBigTiff;
        int pixelCount = rect.GetWidth() * rect.GetHeight();
        Array pixels;
        if (bigTiff)
        {
            pixels = new long[pixelCount];
        }
        else
        {
            pixels = new int[pixelCount];
        }

        int samplesPerPixel = this.d().O;
        int written = 0;
        int sourceIndex = 0;

        // The interleave buffer holds evw * evu bytes, and each plane gets an equal integer share.
        // For example, 3000 bytes and 3 samples give 1000 bytes per plane.
        int bufferSize = evw * evu;
        byte[] interleaved = Allocator.v(AllocationPolicy.Standard).aViFv<byte>(bufferSize);
        byte[][] planes = new byte[samplesPerPixel][];
        for (int plane = 0; plane < samplesPerPixel; plane++)
        {
            planes[plane] = Allocator.v(AllocationPolicy.Standard).aViFv<byte>(bufferSize / samplesPerPixel);
        }

        // Without evx the background is black. The long form is used only when pixels is a long
        // array.
        int backgroundArgb = evx != null ? evx.jkt().ToArgb() : Color2.Black().ToArgb();
        long backgroundLong = Defaults3.d(backgroundArgb);

        // Every pass either fills background pixels or hands decoded bytes to the strip buffer,
        // both of which raise written, until the whole rectangle is filled.
        while (written < pixelCount)
        {
            var matcher = new ExpectedCountMatcher();
            int bufferedBytes = 0;
            // The row comes from the pixels written so far. For example, width 100, top 20 and
            // written 250 give row 22.
            int row = written / rect.GetWidth() + rect.Top();

            if (row < this.corruptedUntilRow)
            {
                // Pixels the strip buffer already holds are flushed first. If that completes the
                // rectangle, continue ends the loop through its condition.
                if (this.stripBuffer != null)
                {
                    this.stripBuffer.rtiFd(pixels, pixelCount, ref written);
                    if (written == pixelCount)
                    {
                        continue;
                    }
                }

                // The value kmx(row) is taken as a row and turned into a pixel index relative to
                // the rectangle. For example, 32 with top 20 and width 100 gives 1200, and
                // fillCount is clamped so it never passes pixelCount.
                int stripEnd = (sampleSources[sourceIndex].kmx(row) - rect.Top()) * rect.GetWidth();
                int fillCount = Math.Min(stripEnd - written, pixelCount - written);
                if (bigTiff)
                {
                    long[] longPixels = (long[])pixels;
                    for (int k = 0; k < fillCount; k++)
                    {
                        longPixels[written++] = backgroundLong;
                    }
                }
                else
                {
                    int[] intPixels = (int[])pixels;
                    for (int k = 0; k < fillCount; k++)
                    {
                        intPixels[written++] = backgroundArgb;
                    }
                }

                // The next decoded row has to start from a fresh strip buffer, because the current
                // one no longer matches the reading position.
                this.resetRequired = true;
            }
            else
            {
                bool bufferExhausted = false;
                if (this.stripBuffer != null)
                {
                    bufferedBytes = this.stripBuffer.rtiFd();
                    bufferExhausted = this.stripBuffer.rtiFd();
                }

                bool restarted = false;
                // A new strip buffer is built when resetRequired is set, or when the buffer has
                // taken ewa * samplesPerPixel bytes and its second rtiFd result is false. ewa then
                // becomes the bytes per plane for this strip. For example, B 100, stripStart 96
                // and evu 8 give 4 rows, and evw 300 over 3 samples gives 400.
                if (this.resetRequired || bufferedBytes == ewa * samplesPerPixel && !bufferExhausted)
                {
                    restarted = true;
                    int stripStart = sampleSources[0].v(row);
                    this.stripBuffer = evr.d(this.d(), stripOptions, evv, bigTiff);
                    ewa = Math.Min(((FilterParameters)evr).B - stripStart, evu) * evw / samplesPerPixel;
                    this.stripBuffer.rtiFv(stripStart);
                    this.resetRequired = false;
                }

                // Pixels left over from earlier reads are drained before more bytes are read.
                this.stripBuffer.rtiFd(pixels, pixelCount, ref written);
                if (written < pixelCount)
                {
                    int[] readCounts = new int[samplesPerPixel];
                    BlockResult[] results = new BlockResult[samplesPerPixel];
                    // Bytes to request per plane, capped by both the plane buffer and the strip's
                    // remaining share. For example, 600 bytes already taken over 3 planes gives
                    // 200 each. With a plane length of 1000 and ewa 400, the request is min(1200,
                    // 400) - 200 = 200.
                    matcher.expectedCount = Math.Min(this.stripBuffer.rtiFd() / samplesPerPixel + planes[0].Length, ewa) - this.stripBuffer.rtiFd() / samplesPerPixel;

                    for (int sample = 0; sample < samplesPerPixel; sample++)
                    {
                        // After a restart, every plane source is moved to the current row. The
                        // value v returns is not used here.
                        if (restarted)
                        {
                            sampleSources[sample].v(row);
                        }

                        evr.PtiFd(sampleSources[sample]);
                        results[sample] = evr.PtiFd(planes[sample], matcher.expectedCount);
                        readCounts[sample] = results[sample].v;
                    }

                    // A read is complete only if every plane returned exactly expectedCount.
                    // Otherwise the smallest differing count is used. For example, counts {200,
                    // 150, 200} give usableCount 150.
                    bool complete = Array.TrueForAll(readCounts, matcher.Matches);
                    int usableCount = matcher.expectedCount;
                    if (!complete)
                    {
                        int[] shortCounts = Array.FindAll(readCounts, matcher.DiffersFrom);
                        Array.Sort(shortCounts);
                        usableCount = shortCounts[0];
                    }

                    // When every value in this.d().N is 16, bytes are interleaved in pairs.
                    // Otherwise one byte per sample is taken.
                    bool sixteenBit = true;
                    foreach (ushort bits in this.d().N)
                    {
                        if (bits != 16)
                        {
                            sixteenBit = false;
                            break;
                        }
                    }

                    if (sixteenBit)
                    {
                        int target = 0;
                        // Each step copies two bytes from each plane in turn. With 3 samples, the
                        // output order is plane 0 bytes 0 and 1, then plane 1 bytes 0 and 1, then
                        // plane 2 bytes 0 and 1.
                        for (int offset = 0; offset < usableCount; offset += 2)
                        {
                            for (int sample = 0; sample < samplesPerPixel; sample++)
                            {
                                interleaved[target++] = planes[sample][offset];
                                interleaved[target++] = planes[sample][offset + 1];
                            }
                        }
                    }
                    else
                    {
                        int target = 0;
                        for (int offset = 0; offset < usableCount; offset++)
                        {
                            for (int sample = 0; sample < samplesPerPixel; sample++)
                            {
                                interleaved[target++] = planes[sample][offset];
                            }
                        }
                    }

                    this.stripBuffer.rtiFd(interleaved, samplesPerPixel * matcher.expectedCount, pixels, pixelCount, ref written);

                    if (!complete)
                    {
                        // The first plane whose count equals usableCount becomes sourceIndex. Its
                        // kmx value then sets where the background fill stops.
                        sourceIndex = Array.IndexOf(readCounts, usableCount);
                        // When evx is set and evx.m_ is nonzero, a short read is tolerated. Rows
                        // up to the end of the failing strip are marked for background fill, and a
                        // reset is forced. Otherwise the call throws, with the source detail, the
                        // plane index and the result detail in the message.
                        if (evx != null && evx.m_ != 0)
                        {
                            this.corruptedUntilRow = sampleSources[sourceIndex].kmx(row);
                            this.resetRequired = true;
                        }
                        else
                        {
                            throw new DetailedException(string.Format(ResourceCache.Lookup(596688673), sampleSources[sourceIndex].d(), sourceIndex, results[sourceIndex].c));
                        }
                    }
                }
            }
        }

        // The finished pixel array is handed on once, after the loop, together with the post
        // filter and the big-offset flag.
        DecoderBase3<TiffImage2>.b(pixels, rect, evr, copyStep, bigTiff, postFilter, Context());
    }

    /// <summary>
    /// Decodes a region whose second and third sample planes are subsampled.
    /// </summary>
    /// <param name="rect">The region to decode.</param>
    private void DecodeSubsampled(IntRect rect)
    {
        bool bigTiff = IsBigTiff;
        // This path only produces 32-bit int pixels.
        if (bigTiff)
        {
            throw new NotImplementedException(ResourceCache.Lookup(596688706));
        }

        int pixelCount = rect.GetWidth() * rect.GetHeight();
        int[] pixels = new int[pixelCount];
        int samplesPerPixel = this.d().O;
        int written = 0;
        int sourceIndex = 0;

        int bufferSize = evw * evu;
        byte[] interleaved = Allocator.v(AllocationPolicy.Standard).aViFv<byte>(bufferSize);
        byte[][] planes = new byte[samplesPerPixel][];
        for (int plane = 0; plane < samplesPerPixel; plane++)
        {
            planes[plane] = Allocator.v(AllocationPolicy.Standard).aViFv<byte>(bufferSize / samplesPerPixel);
        }

        while (written < pixelCount)
        {
            int bufferedBytes = 0;
            int row = written / rect.GetWidth() + rect.Top();

            if (row < this.corruptedUntilRow)
            {
                if (this.stripBuffer != null)
                {
                    this.stripBuffer.rtiFd(pixels, pixelCount, ref written);
                    if (written == pixelCount)
                    {
                        continue;
                    }
                }

                // Unlike DecodeStrips, the background here comes from evx.jkt() with no fallback
                // colour.
                int background = evx.jkt().ToArgb();
                int stripEnd = (sampleSources[sourceIndex].kmx(row) - rect.Top()) * rect.GetWidth();
                int fillCount = Math.Min(stripEnd - written, pixelCount - written);
                for (int k = 0; k < fillCount; k++)
                {
                    pixels[written++] = background;
                }

                this.resetRequired = true;
            }
            else
            {
                bool bufferExhausted = false;
                if (this.stripBuffer != null)
                {
                    bufferedBytes = this.stripBuffer.rtiFd();
                    bufferExhausted = this.stripBuffer.rtiFd();
                }

                bool restarted = false;
                if (this.resetRequired || bufferedBytes == ewa * samplesPerPixel && !bufferExhausted)
                {
                    restarted = true;
                    int stripStart = sampleSources[0].v(row);
                    this.stripBuffer = evr.d(this.d(), stripOptions, evv, bigTiff);
                    int rowsInStrip = Math.Min(((FilterParameters)evr).B - stripStart, evu);
                    ewa = rowsInStrip * evw / samplesPerPixel;
                    this.stripBuffer.rtiFv(stripStart);
                    this.resetRequired = false;
                    // The chroma converter is rebuilt for every new strip, sized by the rows this
                    // strip actually holds.
                    this.chromaConverter = new ChromaTileConverter(((FilterParameters)evr).b, ((FilterParameters)evr).ax_, rowsInStrip);
                }

                this.stripBuffer.rtiFd(pixels, pixelCount, ref written);
                if (written < pixelCount)
                {
                    int[] readCounts = new int[samplesPerPixel];
                    int[] requestedCounts = new int[samplesPerPixel];
                    BlockResult[] results = new BlockResult[samplesPerPixel];
                    int expectedCount = Math.Min(this.stripBuffer.rtiFd() / samplesPerPixel + planes[0].Length, ewa) - this.stripBuffer.rtiFd() / samplesPerPixel;

                    for (int sample = 0; sample < samplesPerPixel; sample++)
                    {
                        if (restarted)
                        {
                            sampleSources[sample].v(row);
                        }

                        evr.PtiFd(sampleSources[sample]);
                        // Planes 1 and 2 request the packed size from the converter, and every
                        // other plane requests the full expectedCount.
                        requestedCounts[sample] = sample == 1 || sample == 2 ? this.chromaConverter.GetPackedSize() : expectedCount;
                        results[sample] = evr.PtiFd(planes[sample], requestedCounts[sample]);
                        readCounts[sample] = results[sample].v;
                    }

                    bool complete = true;
                    int failedSample = 0;
                    // Each plane is compared with its own request. The first plane that differs
                    // decides usableCount, rather than the smallest count as in DecodeStrips.
                    for (int sample = 0; sample < samplesPerPixel; sample++)
                    {
                        if (readCounts[sample] != requestedCounts[sample])
                        {
                            failedSample = sample;
                            complete = false;
                            break;
                        }
                    }

                    int usableCount = complete ? expectedCount : readCounts[failedSample];

                    byte[][] expanded = new byte[samplesPerPixel][];
                    for (int sample = 0; sample < samplesPerPixel; sample++)
                    {
                        // Planes 1 and 2 are upsampled to full resolution before interleaving. The
                        // other planes are used as read.
                        expanded[sample] = sample == 1 || sample == 2 ? this.chromaConverter.Upsample(planes[sample]) : planes[sample];
                    }

                    // Each byte lands at offset * samplesPerPixel + sample. For example, offset 5
                    // and sample 2 with 3 samples give index 17.
                    for (int offset = 0; offset < usableCount; offset++)
                    {
                        for (int sample = 0; sample < samplesPerPixel; sample++)
                        {
                            interleaved[offset * samplesPerPixel + sample] = expanded[sample][offset];
                        }
                    }

                    this.stripBuffer.rtiFd(interleaved, samplesPerPixel * expectedCount, pixels, pixelCount, ref written);

                    if (!complete)
                    {
                        sourceIndex = failedSample;
                        if (evx != null && evx.m_ != 0)
                        {
                            this.corruptedUntilRow = sampleSources[sourceIndex].kmx(row);
                            this.resetRequired = true;
                        }
                        else
                        {
                            throw new DetailedException(string.Format(ResourceCache.Lookup(596688673), sampleSources[sourceIndex].d(), sourceIndex, results[sourceIndex].c));
                        }
                    }
                }

                // These steps run on every pass, over the whole pixel array and rectangle, and not
                // once after the loop as in DecodeStrips.
                if (this.postFilter != null && this.postFilter.jMiFd())
                {
                    this.postFilter.jMiFd(pixels, rect);
                }

                if (evr.mcy())
                {
                    evr.ktiFd(pixels, 0, pixels.Length);
                }

                copyStep.vEiFd(rect, pixels, rect.GetLocation(), new PackedPoint(rect.Right(), rect.Bottom()));
            }
        }
    }

    #endregion Methods

    /// <summary>
    /// Compares read counts with the expected count.
    /// </summary>
    private sealed class ExpectedCountMatcher
    {
        /// <summary>
        /// The expected number of bytes.
        /// </summary>
        public int expectedCount;

        public ExpectedCountMatcher()
        {
        }

        /// <summary>
        /// Used as a predicate with Array.TrueForAll, together with DiffersFrom for Array.FindAll.
        /// Both read expectedCount, which must be set before either call.
        /// </summary>
        internal bool Matches(int count)
        {
            return count == expectedCount;
        }

        internal bool DiffersFrom(int count)
        {
            return !(count == expectedCount);
        }
    }
}
