/*
 * Holds the parameters of an image: size, bit depth, near limit, component count, point transform,
 * interleave mode, preset coding parameters, rounding mode and per-component sampling factors,
 * each with a plain getter and setter. GetBounds and GetStride derive values from the stored size,
 * depth and component count. ComputeComponentSizes turns the sampling factors into per-component
 * widths and heights and must run after the size, component count and both factor arrays are set.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

/// <summary>
/// Fields are independent: changing the width, height or factors does not refresh the maximum
/// factors or component sizes until ComputeComponentSizes runs again.
/// </summary>
internal sealed class ImageContext
{
    private int width;
    private int height;
    private int bitDepth;
    private int nearLimit;
    private int componentCount;
    private int pointTransform;
    private JpegLsInterleaveMode interleaveMode;
    private JpegLsPresetCodingParameters presetParameters;
    private SampleRoundingMode sampleRounding;
    private byte[] horizontalFactors;
    private byte[] verticalFactors;
    private byte maxHorizontalFactor;
    private byte maxVerticalFactor;
    private int[] componentWidths;
    private int[] componentHeights;

    public Rectangle GetBounds()
    {
        return new Rectangle(0, 0, GetWidth(), GetHeight());
    }

    public int GetStride()
    {
        // Bytes per pixel is at least one per component and at least what one sample needs: 3
        // components at 8 bits give max(3, 1) = 3, while 1 component at 16 bits gives max(1, 2) =
        // 2.
        return Math.Max(GetComponentCount(), (GetBitDepth() + 7) / 8);
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int GetBitDepth()
    {
        return bitDepth;
    }

    public void SetBitDepth(int value)
    {
        bitDepth = value;
    }

    public int GetNearLimit()
    {
        return nearLimit;
    }

    public void SetNearLimit(int value)
    {
        nearLimit = value;
    }

    public int GetComponentCount()
    {
        return componentCount;
    }

    public void SetComponentCount(int value)
    {
        componentCount = value;
    }

    public int GetPointTransform()
    {
        return pointTransform;
    }

    public void SetPointTransform(int value)
    {
        pointTransform = value;
    }

    public JpegLsInterleaveMode GetInterleaveMode()
    {
        return interleaveMode;
    }

    public void SetInterleaveMode(JpegLsInterleaveMode value)
    {
        interleaveMode = value;
    }

    public JpegLsPresetCodingParameters GetPresetParameters()
    {
        return presetParameters;
    }

    public void SetPresetParameters(JpegLsPresetCodingParameters value)
    {
        presetParameters = value;
    }

    public SampleRoundingMode GetSampleRounding()
    {
        return sampleRounding;
    }

    public void SetSampleRounding(SampleRoundingMode value)
    {
        sampleRounding = value;
    }

    public byte[] GetHorizontalFactors()
    {
        return horizontalFactors;
    }

    public void SetHorizontalFactors(byte[] value)
    {
        horizontalFactors = value;
    }

    public byte[] GetVerticalFactors()
    {
        return verticalFactors;
    }

    public void SetVerticalFactors(byte[] value)
    {
        verticalFactors = value;
    }

    public byte GetMaxHorizontalFactor()
    {
        return maxHorizontalFactor;
    }

    public void SetMaxHorizontalFactor(byte value)
    {
        maxHorizontalFactor = value;
    }

    public byte GetMaxVerticalFactor()
    {
        return maxVerticalFactor;
    }

    public void SetMaxVerticalFactor(byte value)
    {
        maxVerticalFactor = value;
    }

    public int[] GetComponentWidths()
    {
        return componentWidths;
    }

    public void SetComponentWidths(int[] value)
    {
        componentWidths = value;
    }

    public int[] GetComponentHeights()
    {
        return componentHeights;
    }

    public void SetComponentHeights(int[] value)
    {
        componentHeights = value;
    }

    /// <summary>
    /// Both factor arrays must hold at least GetComponentCount() entries, or indexing them throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void ComputeComponentSizes()
    {
        int maxHorizontal = 0;
        int maxVertical = 0;
        // The first pass finds the largest horizontal and vertical factor; because factors are
        // bytes, the maxima fit back into the byte fields.
        for (int i = 0; i < GetComponentCount(); i++)
        {
            if (GetHorizontalFactors()[i] > maxHorizontal)
            {
                maxHorizontal = GetHorizontalFactors()[i];
            }

            if (GetVerticalFactors()[i] > maxVertical)
            {
                maxVertical = GetVerticalFactors()[i];
            }
        }

        SetMaxHorizontalFactor((byte)maxHorizontal);
        SetMaxVerticalFactor((byte)maxVertical);
        // Fresh arrays are allocated on each call, so arrays handed out earlier by the getters
        // keep their old contents.
        SetComponentWidths(new int[GetComponentCount()]);
        SetComponentHeights(new int[GetComponentCount()]);
        for (int j = 0; j < GetComponentCount(); j++)
        {
            // Each size is the image size scaled by the component's factor over the largest
            // factor, divided through MathHelper.CeilDivide: width 100 with horizontal factors 2,
            // 1, 1 gives 200 / 2 = 100 for the first component and 100 / 2 = 50 for the others.
            GetComponentWidths()[j] = MathHelper.CeilDivide(GetHorizontalFactors()[j] * GetWidth(), maxHorizontal);
            GetComponentHeights()[j] = MathHelper.CeilDivide(GetVerticalFactors()[j] * GetHeight(), maxVertical);
        }
    }
}
