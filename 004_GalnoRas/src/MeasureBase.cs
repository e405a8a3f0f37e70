/// <summary>
/// Abstract ComparisonNode3 with float Left, Top, Right and Bottom values, each read by one method
/// and written by a setter. It also overrides ReadStyleTarget and WriteStyleTarget as abstract,
/// both marked SpecialName, so concrete subclasses, including those below ByteMeasure, must supply
/// them.
/// </summary>
internal abstract class MeasureBase : ComparisonNode3
{
    internal abstract float Left();

    internal abstract void SetLeft(float p0);

    internal abstract float Top();

    internal abstract void SetTop(float p0);

    internal abstract float Right();

    internal abstract void SetRight(float p0);

    internal abstract float Bottom();

    internal abstract void SetBottom(float p0);

    [System.Runtime.CompilerServices.SpecialName]
    internal abstract override ChartTitleStyle ReadStyleTarget();

    [System.Runtime.CompilerServices.SpecialName]
    internal abstract override void WriteStyleTarget(ChartTitleStyle p0);
}
