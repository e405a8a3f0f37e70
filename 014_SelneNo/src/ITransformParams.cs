/*
 * Transform parameters with getter and setter pairs for short flags, a list of double weights, a
 * scale, and two CadPoint2D values named filter and fallback.
 */
using System.Collections.Generic;

[Label]
internal interface ITransformParams
{
    short GetFlags();
    void SetFlags(short flags);
    List<double> GetWeights();
    void SetWeights(List<double> weights);
    double GetScale();
    void SetScale(double scale);
    CadPoint2D GetFilter();
    void SetFilter(CadPoint2D filter);
    CadPoint2D GetFallback();
    void SetFallback(CadPoint2D fallback);
}
