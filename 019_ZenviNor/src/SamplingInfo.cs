/*
 * Holds image sampling settings, per-component horizontal and vertical factor arrays, and values
 * derived from them. Callers set the component count, both factor arrays and both sampling values,
 * then call ComputeScales. ComputeScales stores the largest factor in each direction and each
 * component's share of the sampling value. The getters return the stored arrays themselves, and
 * ComputeScales relies on this to fill the scale arrays in place.
 */
using System;
using ZenviNor;

sealed class SamplingInfo
{
    public int GetHorizontalSampling()
    {
        return this.horizontalSampling;
    }
    public void SetHorizontalSampling(int value)
    {
        this.horizontalSampling = value;
    }
    public int GetVerticalSampling()
    {
        return this.verticalSampling;
    }
    public void SetVerticalSampling(int value)
    {
        this.verticalSampling = value;
    }
    public int GetMaxWidth()
    {
        return this.maxWidth;
    }
    public void SetMaxWidth(int value)
    {
        this.maxWidth = value;
    }
    public int GetMaxHeight()
    {
        return this.maxHeight;
    }
    public void SetMaxHeight(int value)
    {
        this.maxHeight = value;
    }
    public int GetComponentCount()
    {
        return this.componentCount;
    }
    public void SetComponentCount(int value)
    {
        this.componentCount = value;
    }
    public int GetSampleDepth()
    {
        return this.sampleDepth;
    }
    public void SetSampleDepth(int value)
    {
        this.sampleDepth = value;
    }
    public CodecMode GetFrameHeader()
    {
        return this.frameHeader;
    }
    public void SetFrameHeader(CodecMode value)
    {
        this.frameHeader = value;
    }
    public FrameInfo GetScanTable()
    {
        return this.scanTable;
    }
    public void SetScanTable(FrameInfo value)
    {
        this.scanTable = value;
    }
    public ImageWriter GetQuantTable()
    {
        return this.quantTable;
    }
    public void SetQuantTable(ImageWriter value)
    {
        this.quantTable = value;
    }
    public byte[] GetHorizontalFactors()
    {
        return this.horizontalFactors;
    }
    public void SetHorizontalFactors(byte[] value)
    {
        this.horizontalFactors = value;
    }
    public byte[] GetVerticalFactors()
    {
        return this.verticalFactors;
    }
    public void SetVerticalFactors(byte[] value)
    {
        this.verticalFactors = value;
    }
    public byte GetMaxHorizontalFactor()
    {
        return this.maxHorizontalFactor;
    }
    public void SetMaxHorizontalFactor(byte value)
    {
        this.maxHorizontalFactor = value;
    }
    public byte GetMaxVerticalFactor()
    {
        return this.maxVerticalFactor;
    }
    public void SetMaxVerticalFactor(byte value)
    {
        this.maxVerticalFactor = value;
    }
    public int[] GetHorizontalScales()
    {
        return this.horizontalScales;
    }
    public void SetHorizontalScales(int[] value)
    {
        this.horizontalScales = value;
    }
    public int[] GetVerticalScales()
    {
        return this.verticalScales;
    }
    public void SetVerticalScales(int[] value)
    {
        this.verticalScales = value;
    }
    /// <summary>
    /// Both factor arrays must hold at least componentCount entries. Each call replaces the maxima
    /// and allocates new scale arrays, so arrays fetched earlier are not updated.
    /// </summary>
    public void ComputeScales()
    {
        int max1 = 0;
        int max2 = 0;
        // With zero components the maxima stay 0 and the scale arrays come out empty.
        for (int i = 0; i < this.GetComponentCount(); i++)
        {
            if (this.GetHorizontalFactors()[i] > max1)
            {
                max1 = this.GetHorizontalFactors()[i];
            }
            if (this.GetVerticalFactors()[i] > max2)
            {
                max2 = this.GetVerticalFactors()[i];
            }
        }
        // The maxima come from byte entries, so the casts back to byte lose nothing.
        this.SetMaxHorizontalFactor((Byte)max1);
        this.SetMaxVerticalFactor((Byte)max2);
        this.SetHorizontalScales(new int[this.GetComponentCount()]);
        this.SetVerticalScales(new int[this.GetComponentCount()]);
        for (int i = 0; i < this.GetComponentCount(); i++)
        {
            // Each scale is the factor times the sampling value, divided by the largest factor
            // through IntMath2.CeilDivide. Factors {2, 1, 1} with sampling 100 give a maximum of 2
            // and scales of 100, 50 and 50.
            this.GetHorizontalScales()[i] = IntMath2.CeilDivide(this.GetHorizontalFactors()[i] * this.GetHorizontalSampling(), max1);
            this.GetVerticalScales()[i] = IntMath2.CeilDivide(this.GetVerticalFactors()[i] * this.GetVerticalSampling(), max2);
        }
    }
    int horizontalSampling;
    int verticalSampling;
    int maxWidth;
    int maxHeight;
    int componentCount;
    int sampleDepth = 0;
    CodecMode frameHeader;
    FrameInfo scanTable;
    ImageWriter quantTable;
    /// <summary>
    /// Per-component sampling factors, one byte per component index, which must be set before
    /// ComputeScales.
    /// </summary>
    byte[] horizontalFactors;
    byte[] verticalFactors;
    /// <summary>
    /// Per-component scales, replaced on each ComputeScales call.
    /// </summary>
    int[] horizontalScales;
    int[] verticalScales;
    Byte maxHorizontalFactor;
    public Byte maxVerticalFactor;
}
