/*
 * Holds polyline transform parameters: a flag value, a list of weights, a scale and two CadPoint2D
 * values. The constructor gives the list and both points fresh empty instances, so those getters
 * do not start out null.
 */
using System.Collections.Generic;

[LabelAttribute]
internal sealed class CadPolyline : ITransformParams
{
    private short flags;
    private List<double> weights;
    private double scale;

    private CadPoint2D filter;
    private CadPoint2D fallback;

    public CadPolyline()
    {
        this.SetWeights(new List<double>());
        this.SetFilter(new CadPoint2D());
        this.SetFallback(new CadPoint2D());
    }


    [System.Runtime.CompilerServices.SpecialName]
    public short GetFlags() => this.flags;

    /// <summary>
    /// flags is assigned first and the weights list capacity is then set to the same number. A
    /// negative value, or one below the list's count, makes List&lt;T&gt;.Capacity throw after
    /// flags has already changed.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public void SetFlags(short value) => this.GetWeights().Capacity = this.flags = value;

    [System.Runtime.CompilerServices.SpecialName]
    public List<double> GetWeights() => this.weights;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWeights(List<double> value) => this.weights = value;

    [System.Runtime.CompilerServices.SpecialName]
    public double GetScale() => this.scale;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetScale(double value) => this.scale = value;

    [System.Runtime.CompilerServices.SpecialName]
    public CadPoint2D GetFilter() => this.filter;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFilter(CadPoint2D value) => this.filter = value;

    [System.Runtime.CompilerServices.SpecialName]
    public CadPoint2D GetFallback() => this.fallback;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFallback(CadPoint2D value) => this.fallback = value;
}
