/// <summary>
/// Holds a scale factor that starts at 1.0 and an offset that starts at zero, each read and set
/// through a same-named method pair.
/// </summary>
internal sealed class ScalingOptions : PrototypeBase
{
    internal double Scale()
    {
        return mScale;
    }


    internal void Scale(double value)
    {
        mScale = value;
    }


    internal double Offset()
    {
        return mOffset;
    }


    internal void Offset(double value)
    {
        mOffset = value;
    }


    private double mScale = 1.0;
    private double mOffset;
}
