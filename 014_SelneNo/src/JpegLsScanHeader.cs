/*
 * Holds the image size, sample precision and per-component byte values in get/set pairs, and
 * derives from them the bounds, a stride and two per-component quantized arrays.
 * ComputeQuantization reads the component count, width, height and both value arrays, so it must
 * run after they are set. It then replaces the two max bytes and both quantized arrays.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

internal sealed class JpegLsScanHeader
{
    private int width;
    private int height;
    private int bitsPerSample;
    private int nearError;
    private int componentCount;
    private int resetInterval;
    private JpegLsInterleaveMode interleaveMode;
    private JpegLsPresetCodingParameters presetParameters;
    private SampleRoundingMode roundingMode;
    private byte[] sampleValues;
    private byte[] referenceValues;
    private byte maxSample;
    private byte maxReference;
    private int[] quantizedA;
    private int[] quantizedB;

    /// <summary>
    /// The bounds always start at the origin and span the current width and height.
    /// </summary>
    public Rectangle GetBounds() => new Rectangle(0, 0, GetWidth(), GetHeight());

    /// <summary>
    /// The stride is the larger of the component count and the bytes per sample, rounded up. For
    /// example, 3 components at 8 bits give max(3, 1) = 3, and 1 component at 12 bits gives max(1,
    /// 2) = 2.
    /// </summary>
    public int GetStride() => Math.Max(GetComponentCount(), (GetBitsPerSample() + 7) / 8);

    public int GetWidth() => width;
    public void SetWidth(int value) => width = value;

    public int GetHeight() => height;
    public void SetHeight(int value) => height = value;

    public int GetBitsPerSample() => bitsPerSample;
    public void SetBitsPerSample(int value) => bitsPerSample = value;

    public int GetNearError() => nearError;
    public void SetNearError(int value) => nearError = value;

    public int GetComponentCount() => componentCount;
    public void SetComponentCount(int value) => componentCount = value;

    public int GetResetInterval() => resetInterval;
    public void SetResetInterval(int value) => resetInterval = value;

    public JpegLsInterleaveMode GetInterleaveMode() => interleaveMode;
    public void SetInterleaveMode(JpegLsInterleaveMode value) => interleaveMode = value;

    public JpegLsPresetCodingParameters GetPresetParameters() => presetParameters;
    public void SetPresetParameters(JpegLsPresetCodingParameters value) => presetParameters = value;

    public SampleRoundingMode GetRoundingMode() => roundingMode;
    public void SetRoundingMode(SampleRoundingMode value) => roundingMode = value;

    public byte[] GetSampleValues() => sampleValues;
    public void SetSampleValues(byte[] value) => sampleValues = value;

    public byte[] GetReferenceValues() => referenceValues;
    public void SetReferenceValues(byte[] value) => referenceValues = value;

    public byte GetMaxSample() => maxSample;
    public void SetMaxSample(byte value) => maxSample = value;

    public byte GetMaxReference() => maxReference;
    public void SetMaxReference(byte value) => maxReference = value;

    public int[] GetQuantizedA() => quantizedA;
    public void SetQuantizedA(int[] value) => quantizedA = value;

    public int[] GetQuantizedB() => quantizedB;
    public void SetQuantizedB(int[] value) => quantizedB = value;

    /// <summary>
    /// Both value arrays need at least GetComponentCount() entries. The maxima start at zero and
    /// only grow.
    /// </summary>
    public void ComputeQuantization()
    {
        int maxNear = 0;
        int maxGain = 0;
        for (int i = 0; i < GetComponentCount(); i++)
        {
            if (GetSampleValues()[i] > maxNear)
            {
                maxNear = (int)GetSampleValues()[i];
            }

            if (GetReferenceValues()[i] > maxGain)
            {
                maxGain = (int)GetReferenceValues()[i];
            }
        }

        // The maxima come from byte values, so casting them back to byte loses nothing.
        SetMaxSample((byte)maxNear);
        SetMaxReference((byte)maxGain);
        SetQuantizedA(new int[GetComponentCount()]);
        SetQuantizedB(new int[GetComponentCount()]);
        for (int i = 0; i < GetComponentCount(); i++)
        {
            // Each value is scaled by the width (or, for B, the height) and divided by the
            // component maximum. For example, sample values 1 and 2 with width 100 give a maximum
            // of 2 and A values 50 and 100.
            GetQuantizedA()[i] = IntMath.CeilDivide(GetSampleValues()[i] * GetWidth(), maxNear);
            GetQuantizedB()[i] = IntMath.CeilDivide(GetReferenceValues()[i] * GetHeight(), maxGain);
        }
    }
}
