/*
 * Holds a short index, a list of doubles, a weight and two BindablePoint values behind get/set
 * pairs. The constructor fills the list and both points with new empty instances, so a fresh
 * object returns no null from those getters.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class CurveSegment : IKernelConfig
{
    private short index;
    private List<double> values;
    private double weight;
    private BindablePoint palette;
    private BindablePoint kernel;

    public CurveSegment()
    {
        SetValues(new List<double>());
        SetPalette(new BindablePoint());
        SetKernel(new BindablePoint());
    }

    public short GetIndex()
    {
        return this.index;
    }

    public void SetIndex(short value)
    {
        List<double> currentValues = this.GetValues();
        this.index = value;
        // The index also becomes the list's capacity. A value below the list's current Count,
        // including any negative short, makes List<T> throw ArgumentOutOfRangeException.
        currentValues.Capacity = value;
    }

    public List<double> GetValues()
    {
        return this.values;
    }

    public void SetValues(List<double> value)
    {
        this.values = value;
    }

    public double GetWeight()
    {
        return this.weight;
    }

    public void SetWeight(double value)
    {
        this.weight = value;
    }

    public BindablePoint GetPalette()
    {
        return this.palette;
    }

    public void SetPalette(BindablePoint value)
    {
        this.palette = value;
    }

    public BindablePoint GetKernel()
    {
        return this.kernel;
    }

    public void SetKernel(BindablePoint value)
    {
        this.kernel = value;
    }
}
