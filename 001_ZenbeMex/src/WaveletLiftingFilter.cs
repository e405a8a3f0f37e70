///<summary>
///9/7 lifting wavelet filter.
///</summary>
internal sealed class WaveletLiftingFilter : hix
{
    public WaveletLiftingFilter()
    {
    }

    /// <summary>
    /// The support, offset, sync length and extent values are fixed constants, identical for the
    /// low and high bands.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetLowpassSupport()
    {
        return 4;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetHighpassSupport()
    {
        return 4;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetLowpassOffset()
    {
        return 3;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetHighpassOffset()
    {
        return 3;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetLowpassSyncLength()
    {
        return 3;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetHighpassSyncLength()
    {
        return 3;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetLowpassExtent()
    {
        return 4;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetHighpassExtent()
    {
        return 4;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetPadding()
    {
        return BoundaryModes.dxmt;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsReversible()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDelay()
    {
        return 0;
    }

    /// <summary>
    /// Splits numberOfValues samples read from dataIn at offset, step stride, into two bands. Even
    /// positions go to low-pass dataOut0 (ceil(n/2) values) and odd positions to high-pass dataOut1
    /// (floor(n/2) values), each band with its own offset and stride. Four lifting passes run in
    /// place on the outputs: predict, update, predict, update. A final scaling follows. Each pass
    /// reads the results of the one before it, so the order cannot change.
    /// </summary>
    public override void Analyze(float[] dataIn, int offset, int numberOfValues, int stride, float[] dataOut0, int offsetLow, int strideLow, float[] dataOut1, int offsetHigh, int strideHigh)
    {
        int outX0;
        int outX1;
        int i;
        int stride2 = 2 * stride;
        // First predict: each interior odd sample plus -1.5861343 times the sum of its two even
        // neighbours, starting at offset + stride.
        outX0 = offset + stride;
        outX1 = offsetLow;
        int outX12 = offsetHigh;
        i = 1;
        for (; i < numberOfValues - 1; i += 2)
        {
            dataOut1[outX12] = dataIn[outX0] + -1.5861343f * (dataIn[outX0 - stride] + dataIn[outX0 + stride]);
            outX0 += stride2;
            outX12 += strideHigh;
        }

        // For even n the last odd sample has no right neighbour, so the weight is doubled to
        // -3.1722686, the same as mirroring its left neighbour. For n = 4, position 3 uses only
        // position 2.
        if (numberOfValues % 2 == 0)
        {
            dataOut1[outX12] = dataIn[outX0] + -3.1722686f * dataIn[outX0 - stride];
        }

        outX0 = offset;
        outX1 = offsetLow;
        outX12 = offsetHigh;
        // The first low sees only the first high, so it takes the doubled weight -0.105960235 (2 ×
        // -0.052980117). A single sample is copied through unchanged.
        if (numberOfValues > 1)
        {
            dataOut0[outX1] = dataIn[outX0] + -0.105960235f * dataOut1[outX12];
        }
        else
        {
            dataOut0[outX1] = dataIn[outX0];
        }

        outX0 += stride2;
        outX1 += strideLow;
        outX12 += strideHigh;
        i = 2;
        for (; i < numberOfValues - 1; i += 2)
        {
            dataOut0[outX1] = dataIn[outX0] + -0.052980117f * (dataOut1[outX12 - strideHigh] + dataOut1[outX12]);
            outX0 += stride2;
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        // For odd n above 2, the last even sample has only a high on its left and also takes the
        // doubled weight.
        if (numberOfValues % 2 == 1 && numberOfValues > 2)
        {
            dataOut0[outX1] = dataIn[outX0] + -0.105960235f * dataOut1[outX12 - strideHigh];
        }

        outX1 = offsetLow;
        outX12 = offsetHigh;
        i = 1;
        // Second predict: highs gain 0.8829111 times their two neighbouring lows, or 1.7658222
        // times the one low for the last high when n is even.
        for (; i < numberOfValues - 1; i += 2)
        {
            dataOut1[outX12] += 0.8829111f * (dataOut0[outX1] + dataOut0[outX1 + strideLow]);
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        if (numberOfValues % 2 == 0)
        {
            dataOut1[outX12] += 1.7658222f * dataOut0[outX1];
        }

        outX1 = offsetLow;
        outX12 = offsetHigh;
        // Second update: lows gain 0.44350687 per neighbouring high, doubled to 0.88701373 at
        // either edge where only one high exists.
        if (numberOfValues > 1)
        {
            dataOut0[outX1] += 0.88701373f * dataOut1[outX12];
        }

        outX1 += strideLow;
        outX12 += strideHigh;
        i = 2;
        for (; i < numberOfValues - 1; i += 2)
        {
            dataOut0[outX1] += 0.44350687f * (dataOut1[outX12 - strideHigh] + dataOut1[outX12]);
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        if (numberOfValues % 2 == 1 && numberOfValues > 2)
        {
            dataOut0[outX1] += 0.88701373f * dataOut1[outX12 - strideHigh];
        }

        outX1 = offsetLow;
        outX12 = offsetHigh;
        i = 0;
        // Lows are scaled by 0.8128931 and highs by 1.2301741, whose product is about 1. The loop
        // covers floor(n/2) pairs, and for odd n the extra low is scaled after it. For n = 5, the
        // loop scales lows 0 and 1 with both highs, then low 2. For n = 1 nothing is scaled.
        for (; i < numberOfValues >> 1; i++)
        {
            dataOut0[outX1] *= 0.8128931f;
            dataOut1[outX12] *= 1.2301741f;
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        if (numberOfValues % 2 == 1 && numberOfValues != 1)
        {
            dataOut0[outX1] *= 0.8128931f;
        }
    }

    /// <summary>
    /// Applies the same lifting passes and scaling to samples read from dataOut0, but treats the
    /// sample at offset as high-pass. Even positions feed dataIn2 (ceil(n/2) values) and odd
    /// positions feed dataIn (floor(n/2) values).
    /// </summary>
    public override void Synthesize(float[] dataOut0, int offset, int numberOfValues, int stride, float[] dataIn, int offsetLow, int strideLow, float[] dataIn2, int offsetHigh, int strideHigh)
    {
        int outX0;
        int outX1;
        int i;
        int stride2 = 2 * stride;
        outX0 = offset;
        outX1 = offsetLow;
        int outX12 = offsetHigh;
        if (numberOfValues > 1)
        {
            // The first high has only a right neighbour and takes the doubled weight -3.1722686.
            dataIn2[outX12] = dataOut0[outX0] + -3.1722686f * dataOut0[outX0 + stride];
        }
        else
        {
            // A single sample is written to dataIn2 doubled and is not scaled afterwards.
            dataIn2[outX12] = dataOut0[outX0] * 2;
        }

        outX0 += stride2;
        outX12 += strideHigh;
        i = 2;
        for (; i < numberOfValues - 1; i += 2)
        {
            dataIn2[outX12] = dataOut0[outX0] + -1.5861343f * (dataOut0[outX0 - stride] + dataOut0[outX0 + stride]);
            outX0 += stride2;
            outX12 += strideHigh;
        }

        // For odd n the last even sample has only a left neighbour, so it takes the doubled
        // weight.
        if (numberOfValues % 2 == 1 && numberOfValues > 1)
        {
            dataIn2[outX12] = dataOut0[outX0] + -3.1722686f * dataOut0[outX0 - stride];
        }

        outX0 = offset + stride;
        outX1 = offsetLow;
        outX12 = offsetHigh;
        i = 1;
        for (; i < numberOfValues - 1; i += 2)
        {
            dataIn[outX1] = dataOut0[outX0] + -0.052980117f * (dataIn2[outX12] + dataIn2[outX12 + strideHigh]);
            outX0 += stride2;
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        // For even n the last low has only the high on its left and takes the doubled weight
        // -0.105960235.
        if (numberOfValues > 1 && numberOfValues % 2 == 0)
        {
            dataIn[outX1] = dataOut0[outX0] + -0.105960235f * dataIn2[outX12];
        }

        outX1 = offsetLow;
        outX12 = offsetHigh;
        if (numberOfValues > 1)
        {
            // The first high gains 1.7658222 times the first low, because no low lies before it.
            dataIn2[outX12] += 1.7658222f * dataIn[outX1];
        }

        outX12 += strideHigh;
        i = 2;
        for (; i < numberOfValues - 1; i += 2)
        {
            dataIn2[outX12] += 0.8829111f * (dataIn[outX1] + dataIn[outX1 + strideLow]);
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        // For odd n the last high has only a low on its left and takes the doubled weight.
        if (numberOfValues > 1 && numberOfValues % 2 == 1)
        {
            dataIn2[outX12] += 1.7658222f * dataIn[outX1];
        }

        outX1 = offsetLow;
        outX12 = offsetHigh;
        i = 1;
        for (; i < numberOfValues - 1; i += 2)
        {
            dataIn[outX1] += 0.44350687f * (dataIn2[outX12] + dataIn2[outX12 + strideHigh]);
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        // For even n the last low has only one high beside it and takes the doubled weight
        // 0.88701373.
        if (numberOfValues > 1 && numberOfValues % 2 == 0)
        {
            dataIn[outX1] += 0.88701373f * dataIn2[outX12];
        }

        outX1 = offsetLow;
        outX12 = offsetHigh;
        i = 0;
        for (; i < numberOfValues >> 1; i++)
        {
            dataIn[outX1] *= 0.8128931f;
            dataIn2[outX12] *= 1.2301741f;
            outX1 += strideLow;
            outX12 += strideHigh;
        }

        // For odd n the extra value in dataIn2 receives the high-pass scale 1.2301741.
        if (numberOfValues % 2 == 1 && numberOfValues != 1)
        {
            dataIn2[outX12] *= 1.2301741f;
        }
    }

    /// <summary>
    /// Seven low-pass and nine high-pass taps are kept in shared static arrays. The getters return
    /// these arrays themselves, so writing into a returned array changes it for every instance.
    /// </summary>
    private static readonly float[] gLowpassTaps = new float[] { -0.091272f, -0.057544f, 0.591272f, 1.115087f, 0.591272f, -0.057544f, -0.091272f };
    private static readonly float[] gHighpassTaps = new float[] { 0.026749f, 0.016864f, -0.078223f, -0.266864f, 0.602949f, -0.266864f, -0.078223f, 0.016864f, 0.026749f };

    public override float[] GetLowpassTaps()
    {
        return gLowpassTaps;
    }

    public override float[] GetHighpassTaps()
    {
        return gHighpassTaps;
    }

    /// <summary>
    /// With an even offset, at least 4 values and a stride of 3 or more are needed; with an odd
    /// offset, 4 values and a stride of 4 or more. Anything else returns false.
    /// </summary>
    public override bool CanProcess(int numberOfValues, int stride, int offset)
    {
        if (offset % 2 == 0)
        {
            if (numberOfValues >= 4 && stride >= 3)
                return true;
            else
                return false;
        }

        if (numberOfValues >= 4 && stride >= 4)
            return true;
        else
            return false;
    }

    public override bool Equals(object obj)
    {
        // Every WaveletLiftingFilter counts as equal, since the class holds no instance fields.
        return obj == this || obj is WaveletLiftingFilter;
    }

    public override string ToString()
    {
        return StringTable.cgza(1247521386);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
