/// <summary>
/// Decodes wavelet coefficients progressively, one band of one pass per DecodeNext call, reading
/// bits from the lrk coder into the 16-value buckets of each block in a WaveletCoefficientBlock.
/// Initialize must run first to set the block and the thresholds. DecodeNext then walks the ten
/// bands of BandLayout; after the last band it halves every threshold and begins the next pass,
/// stopping once all thresholds reach zero. Within a band, DecodeBand fills the shared
/// coefficientFlags and blockFlags, then decodes bucket significance, new coefficients and
/// refinements in that fixed order, each step reading flags the earlier one wrote.
/// </summary>
[Configuration(FormatKind.Default)]
internal sealed class CoefficientDecoder
{
    /// <summary>
    /// Per-bucket state for the band being decoded, one entry per bucket, and 16 is the largest
    /// band. Bit 2 marks a bucket that holds nonzero coefficients, bit 8 one with zero or absent
    /// coefficients, and bit 4 one found to gain new coefficients in this pass.
    /// </summary>
    [Serialized]
    private sbyte[] blockFlags;

    /// <summary>
    /// Per-coefficient state, 16 entries per bucket, so 256 covers a 16-bucket band. Bit 1 means
    /// the slot is skipped, 2 means it is already nonzero and due for refinement, 8 means it is
    /// still zero and a candidate, and 4 means it became nonzero in this pass.
    /// </summary>
    [Serialized]
    private sbyte[] coefficientFlags;

    /// <summary>
    /// Bucket-significance models, indexed by band and by a context from 0 to 7. The context is the
    /// parent bucket's nonzero count (0 to 3), plus 4 when the band already holds nonzero values.
    /// </summary>
    [Serialized]
    private ComparableHolder<sbyte>[][] blockModels;

    /// <summary>
    /// Read only for refinement bits of magnitudes no larger than three times the threshold.
    /// </summary>
    [Serialized]
    private ComparableHolder<sbyte> refinementModel;

    /// <summary>
    /// Decides whether a band with no nonzero values gains any; see the condition in DecodeBand.
    /// </summary>
    [Serialized]
    private ComparableHolder<sbyte> bandModel;

    /// <summary>
    /// Indexed by DecodeBucket's context: the remaining-candidate count capped at 7, plus 8 when
    /// the bucket already has nonzero values, so indexes run from 0 to 15.
    /// </summary>
    [Serialized]
    private ComparableHolder<sbyte>[] coefficientModels;

    /// <summary>
    /// Step size per band. Entry 0 stays zero because band 0 takes a per-position step from
    /// coefficientThresholds instead.
    /// </summary>
    [Serialized]
    private int[] bandThresholds;

    /// <summary>
    /// Step size for each of the 16 positions in band 0's single bucket.
    /// </summary>
    [Serialized]
    private int[] coefficientThresholds;

    [Serialized]
    private int currentBand;

    /// <summary>
    /// Starts at 1; -1 marks the end of decoding, after which DecodeNext returns 0.
    /// </summary>
    [Serialized]
    private int currentPass;

    /// <summary>
    /// Must be set by Initialize before DecodeNext reaches a band to decode.
    /// </summary>
    [Serialized]
    private WaveletCoefficientBlock block;

    [DefaultConstructor]
    public CoefficientDecoder()
    {
        int i;
        this.coefficientModels = new ComparableHolder<sbyte>[32];
        for (i = 0; i < this.coefficientModels.Length; i++)
        {
            this.coefficientModels[i] = new ComparableHolder<sbyte>();
        }
        this.blockModels = new ComparableHolder<sbyte>[10][];
        for (int band = 0; band < this.blockModels.Length; band++)
        {
            this.blockModels[band] = new ComparableHolder<sbyte>[8];
        }
        for (int band = 0; band < this.blockModels.Length; band++)
        {
            for (int context = 0; context < this.blockModels[band].Length; context++)
            {
                this.blockModels[band][context] = new ComparableHolder<sbyte>();
            }
        }
        this.bandThresholds = new int[10];
        this.coefficientThresholds = new int[16];
        this.coefficientFlags = new sbyte[256];
        this.blockFlags = new sbyte[16];
        this.currentBand = 0;
        this.currentPass = 1;
        this.refinementModel = new ComparableHolder<sbyte>();
        this.bandModel = new ComparableHolder<sbyte>();
    }

    /// <summary>
    /// Initialize copies entries 0 to 3 to coefficient positions 0 to 3. Entries 4, 5 and 6 each
    /// fill four further positions, and entries 7 to 15 become the thresholds of bands 1 to 9.
    /// </summary>
    private static readonly int[] InitialThresholds = new int[] { 65536, 131072, 131072, 262144, 262144, 262144, 524288, 524288, 524288, 1048576, 1048576, 1048576, 2097152, 1048576, 1048576, 2097152 };

    /// <summary>
    /// Each pair is read as (first bucket, bucket count) through GetHorizontal and GetVertical.
    /// Together the bands cover buckets 0 to 63 without gaps, with counts 1, 1, 1, 1, 4, 4, 4, 16,
    /// 16, 16.
    /// </summary>
    private static readonly DimensionPair[] BandLayout = new DimensionPair[] { new DimensionPair(0, 1), new DimensionPair(1, 1), new DimensionPair(2, 1), new DimensionPair(3, 1), new DimensionPair(4, 4), new DimensionPair(8, 4), new DimensionPair(12, 4), new DimensionPair(16, 16), new DimensionPair(32, 16), new DimensionPair(48, 16) };

    /// <summary>
    /// Returns 1 while more bands remain and 0 once decoding has ended, including on every later
    /// call.
    /// </summary>
    public int DecodeNext(lrk coder)
    {
        if (this.currentPass < 0)
            return 0;
        int index, start, count;
        // PrepareBand returns 0 when the band has a threshold in range. A band that is skipped
        // still uses up its step.
        if (this.PrepareBand(this.currentPass, this.currentBand) == 0)
        {
            for (index = 0; index < this.block.BlockCount(); index++)
            {
                start = CoefficientDecoder.BandLayout[this.currentBand].GetHorizontal();
                count = CoefficientDecoder.BandLayout[this.currentBand].GetVertical();
                this.DecodeBand(coder, this.currentPass, this.currentBand, this.block.Blocks()[index], start, count);
            }
        }
        this.currentBand = this.currentBand + 1;
        // After band 9 the pass is complete. The thresholds halve so the next pass decodes finer
        // steps, and once all of them are zero the decoder stops.
        if (this.currentBand >= CoefficientDecoder.BandLayout.Length)
        {
            this.currentBand = 0;
            this.currentPass = this.currentPass + 1;
            if (this.HalveThresholds() == 0)
            {
                this.currentPass = -1;
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Returns this, so the call can be chained with construction.
    /// </summary>
    public CoefficientDecoder Initialize(WaveletCoefficientBlock block)
    {
        this.block = block;
        int source;
        int target = 0;
        int[] thresholds = CoefficientDecoder.InitialThresholds;
        source = 0;
        int band;
        for (int i = 0; i < 4; i++)
        {
            this.coefficientThresholds[target++] = thresholds[source++];
        }
        // source stays at 4 through this loop, so positions 4 to 7 share one value; the next two
        // loops do the same with entries 5 and 6.
        for (int i = 0; i < 4; i++)
        {
            this.coefficientThresholds[target++] = thresholds[source];
        }
        source++;
        for (int i = 0; i < 4; i++)
        {
            this.coefficientThresholds[target++] = thresholds[source];
        }
        source++;
        for (int i = 0; i < 4; i++)
        {
            this.coefficientThresholds[target++] = thresholds[source];
        }
        source++;
        this.bandThresholds[0] = 0;
        for (band = 1; band < 10; band++)
        {
            this.bandThresholds[band] = thresholds[source++];
        }
        // Position 0 starts at 65536, which halves to 32768 (still too large) and then to 16384.
        // So this loop runs twice and every other threshold ends at a quarter of its starting
        // value.
        while (this.coefficientThresholds[0] >= 32768)
        {
            this.HalveThresholds();
        }
        return this;
    }

    /// <summary>
    /// Adds the nonzero count among four neighbours that start at index, skipping the fourth check
    /// once count reaches 3, so a count starting at 0 ends between 0 and 3. A null bucket adds
    /// nothing. The caller passes a multiple of 4, which keeps index + 3 inside the bucket.
    /// </summary>
    private void CountNonZero(short[] coefficients, int index, ref int count)
    {
        if (coefficients != null)
        {
            index &= 15;
            if (coefficients[index] != 0)
                count = count + 1;
            if (coefficients[index + 1] != 0)
                count = count + 1;
            if (coefficients[index + 2] != 0)
                count = count + 1;
            if (count < 3 && coefficients[index + 3] != 0)
                count = count + 1;
        }
    }

    /// <summary>
    /// Runs only when the band is active (bit 4). For each candidate bucket (bit 8) it decodes
    /// whether the bucket gains new coefficients and marks it with bit 4 if so.
    /// </summary>
    private void DecodeBlockSignificance(lrk coder, int blockState, int band, emy bucket, int start, int count)
    {
        if ((blockState & 4) != 0)
        {
            for (int i = 0; i < count; i++)
            {
                if ((this.blockFlags[i] & 8) != 0)
                {
                    int context = 0;
                    if (band > 0)
                    {
                        // The shift applies after the addition, so the value is (start + i) * 4.
                        // The parent bucket is that value divided by 16, and the low four bits
                        // select a group of four inside it. Example: start 16 and i 5 give 84,
                        // which is parent bucket 5, group starting at 4.
                        int position = start + i << 2;
                        short[] parent = bucket.baco(position >> 4);
                        position &= 15;
                        this.CountNonZero(parent, position, ref context);
                    }
                    // Bit 2 of the band state means some coefficient in the band is already
                    // nonzero, and it selects the upper four models.
                    if ((blockState & 2) != 0)
                        context |= 4;
                    if (coder.dade(this.blockModels[band][context]) != 0)
                        this.blockFlags[i] |= 4;
                }
            }
        }
    }

    /// <summary>
    /// Handles each bucket marked by DecodeBlockSignificance. offset advances 16 for every bucket,
    /// including unmarked ones, so each bucket keeps its own range of flags.
    /// </summary>
    private void DecodeNewCoefficients(lrk coder, int band, emy bucket, int start, int count, int blockState)
    {
        int bucketIndex, offset, index;
        sbyte[] flags;
        short[] coefficients;
        int threshold = this.bandThresholds[band];
        offset = 0;
        if ((blockState & 4) != 0)
        {
            for (bucketIndex = 0; bucketIndex < count; bucketIndex++)
            {
                if ((this.blockFlags[bucketIndex] & 4) != 0)
                {
                    flags = this.coefficientFlags;
                    coefficients = bucket.baco(start + bucketIndex);
                    // A missing bucket is created through bacp. Its flags still hold what
                    // PrepareBand left, so every slot without bit 1 becomes a candidate.
                    if (coefficients == null)
                    {
                        coefficients = bucket.bacp(start + bucketIndex);
                        for (index = 0; index < 16; index++)
                        {
                            if ((flags[offset + index] & 1) == 0)
                            {
                                flags[offset + index] = 8;
                            }
                        }
                    }
                    this.DecodeBucket(coder, band, bucket, offset, ref threshold, bucketIndex, flags, coefficients);
                }
                offset = offset + 16;
            }
        }
    }

    /// <summary>
    /// Decodes each candidate with a context made from how many candidates remain, capped at 7,
    /// plus 8 when the bucket already had nonzero values. Example: with 10 candidates the context
    /// stays 7 until pending falls below 7. After a new nonzero value, pending drops to 0, so later
    /// candidates use context 0 or 8.
    /// </summary>
    private void DecodeBucket(lrk coder, int band, emy bucket, int offset, ref int threshold, int bucketIndex, sbyte[] flags, short[] coefficients)
    {
        int index, context;
        int pending = 0;
        int i;
        int maxContext = 7;
        for (i = 0; i < 16; i++)
        {
            if ((flags[offset + i] & 8) != 0)
            {
                pending = pending + 1;
            }
        }
        for (index = 0; index < 16; index++)
        {
            if ((flags[offset + index] & 8) != 0)
            {
                if (band == 0)
                    threshold = this.coefficientThresholds[index];
                context = 0;
                if (pending >= maxContext)
                {
                    context = maxContext;
                }
                else
                {
                    context = pending;
                }
                if ((this.blockFlags[bucketIndex] & 2) != 0)
                    context |= 8;
                this.DecodeCoefficient(coder, offset, threshold, context, flags, index, coefficients, ref pending);
            }
        }
    }

    /// <summary>
    /// A set bit makes the coefficient nonzero with a magnitude of about 1.375 times the threshold,
    /// and a dadb bit sets its sign. Example: threshold 16384 gives 16384 + 8192 - 2048 = 22528.
    /// Thresholds are powers of two and only those below 32768 are decoded, so the largest
    /// magnitude is 22528, which fits in a short.
    /// </summary>
    private void DecodeCoefficient(lrk coder, int offset, int threshold, int context, sbyte[] flags, int index, short[] coefficients, ref int pending)
    {
        if (coder.dade(this.coefficientModels[context]) != 0)
        {
            flags[offset + index] |= 4;
            int half = threshold >> 1;
            int value = threshold + half - (half >> 2);
            if (coder.dadb() != 0)
            {
                coefficients[index] = (short)(-value);
            }
            else
            {
                coefficients[index] = (short)value;
            }
        }
        // A new nonzero value resets pending to 0; otherwise the count of remaining candidates
        // drops by one.
        if ((flags[offset + index] & 4) != 0)
        {
            pending = 0;
            return;
        }
        if (pending > 0)
            pending = pending - 1;
    }

    /// <summary>
    /// Classifies every coefficient of the band within one block, decides whether the band is
    /// active, then runs the three decoding steps in order.
    /// </summary>
    private void DecodeBand(lrk coder, int pass, int band, emy bucket, int start, int count)
    {
        int blockState, flag, index, bucketIndex, state, offset;
        sbyte[] flags;
        short[] coefficients;
        int threshold = this.bandThresholds[band];
        blockState = 0;
        flags = this.coefficientFlags;
        offset = 0;
        for (bucketIndex = 0; bucketIndex < count; bucketIndex++)
        {
            state = 0;
            coefficients = bucket.baco(start + bucketIndex);
            // A bucket with no array yet counts wholly as a candidate, and its coefficient flags
            // stay as PrepareBand set them.
            if (coefficients == null)
            {
                state = 8;
            }
            else
            {
                for (index = 0; index < 16; index++)
                {
                    // Slots skipped by PrepareBand keep only bit 1. Every other slot gets 2 if
                    // nonzero or 8 if zero, and the bucket state ORs these together.
                    flag = flags[offset + index] & 1;
                    if (flag == 0)
                    {
                        if (coefficients[index] != 0)
                        {
                            flag |= 2;
                        }
                        else
                        {
                            flag |= 8;
                        }
                    }
                    flags[offset + index] = (sbyte)flag;
                    state |= flag;
                }
            }
            this.blockFlags[bucketIndex] = (sbyte)state;
            blockState |= state;
            offset += 16;
        }
        // && binds tighter than ||, and evaluation stops at the first true term. So bandModel is
        // read only for a 16-bucket band with no nonzero value and some candidate, while bands
        // with fewer buckets are always active. Reordering the terms would change which bits are
        // consumed.
        if (count < 16 || (blockState & 2) != 0 || (blockState & 8) != 0 && coder.dade(this.bandModel) != 0)
            blockState |= 4;
        this.DecodeBlockSignificance(coder, blockState, band, bucket, start, count);
        this.DecodeNewCoefficients(coder, band, bucket, start, count, blockState);
        // Refinement comes last, so it touches only values that were nonzero before this pass (bit
        // 2), not the ones just decoded.
        this.RefineCoefficients(coder, band, bucket, start, count, blockState, threshold);
    }

    /// <summary>
    /// Refines every previously nonzero coefficient in buckets marked with bit 2. The sign of the
    /// stored value decides whether the refined magnitude is written back positive or negative.
    /// </summary>
    private void RefineCoefficients(lrk coder, int band, emy bucket, int start, int count, int blockState, int threshold)
    {
        if ((blockState & 2) != 0)
        {
            int index, bucketIndex;
            short[] coefficients;
            int value, offset;
            sbyte[] flags = this.coefficientFlags;
            offset = 0;
            for (bucketIndex = 0; bucketIndex < count; bucketIndex++)
            {
                if ((this.blockFlags[bucketIndex] & 2) != 0)
                {
                    coefficients = bucket.baco(start + bucketIndex);
                    for (index = 0; index < 16; index++)
                    {
                        if ((flags[offset + index] & 2) != 0)
                        {
                            value = coefficients[index];
                            value = this.RefineValue(coder, band, ref threshold, value, index);
                            if (coefficients[index] > 0)
                            {
                                coefficients[index] = (short)value;
                            }
                            else
                            {
                                coefficients[index] = (short)(-value);
                            }
                        }
                    }
                }
                offset += 16;
            }
        }
    }

    /// <summary>
    /// Moves a magnitude up or down within its step. At or below three times the threshold, a
    /// refinementModel bit selects +3/4 or -1/4 of the threshold; above it, a dadb bit selects +1/2
    /// or -1/2. Example: 22528 with threshold 8192 is not above 24576, so it becomes 28672 or
    /// 20480.
    /// </summary>
    private int RefineValue(lrk coder, int band, ref int threshold, int value, int index)
    {
        if (value < 0)
            value = -value;
        if (band == 0)
            threshold = this.coefficientThresholds[index];
        if (value <= 3 * threshold)
        {
            value = value + (threshold >> 2);
            if (coder.dade(this.refinementModel) != 0)
            {
                value = value + (threshold >> 1);
            }
            else
            {
                value = value - threshold + (threshold >> 1);
            }
        }
        else if (coder.dadb() != 0)
        {
            value = value + (threshold >> 1);
        }
        else
        {
            value = value - threshold + (threshold >> 1);
        }
        return value;
    }

    /// <summary>
    /// Returns 0 and resets the band's flags when the band should be decoded, and 1 to skip it.
    /// Band 0 tests each of its 16 positions, marks those outside 1 to 32767 with bit 1, and is
    /// skipped only if all of them are out of range. Other bands test their single threshold and
    /// clear 16 flags per bucket.
    /// </summary>
    private int PrepareBand(int pass, int band)
    {
        int index, i, result, threshold;
        if (band == 0)
        {
            result = 1;
            for (index = 0; index < 16; index++)
            {
                threshold = this.coefficientThresholds[index];
                this.coefficientFlags[index] = 1;
                if (threshold > 0 && threshold < 32768)
                {
                    this.coefficientFlags[index] = 0;
                    result = 0;
                }
            }
            return result;
        }
        int bandThreshold = this.bandThresholds[band];
        if (bandThreshold <= 0 || bandThreshold >= 32768)
            return 1;
        for (i = 0; i < CoefficientDecoder.BandLayout[band].GetVertical() << 4; i++)
        {
            this.coefficientFlags[i] = 0;
        }
        return 0;
    }

    /// <summary>
    /// Shifts every threshold right by one and returns 1 while any of them is still nonzero.
    /// </summary>
    private int HalveThresholds()
    {
        int remaining = 0;
        for (int index = 0; index < 16; index++)
        {
            int threshold = this.coefficientThresholds[index] >> 1;
            this.coefficientThresholds[index] = threshold;
            if (threshold != 0)
            {
                remaining = 1;
            }
        }
        for (int band = 0; band < 10; band++)
        {
            int threshold = this.bandThresholds[band] >> 1;
            this.bandThresholds[band] = threshold;
            if (threshold != 0)
            {
                remaining = 1;
            }
        }
        return remaining;
    }
}
