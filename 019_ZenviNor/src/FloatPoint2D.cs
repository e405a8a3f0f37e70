/// <summary>
/// Holds a mutable float pair. GetOptions builds a fresh AffineMatrix8 translated by the current X
/// and Y on each call, so later SetX or SetY calls affect only matrices built afterwards.
/// </summary>
internal sealed class FloatPoint2D : OptionProvider
{
    private float _x;

    private float _y;

    public FloatPoint2D(float x, float y)
    {
        _x = x;
        _y = y;
    }

    public float GetX()
    {
        return _x;
    }

    public void SetX(float A_0)
    {
        _x = A_0;
    }

    public float GetY()
    {
        return _y;
    }

    public void SetY(float A_0)
    {
        _y = A_0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override AffineMatrix8 GetOptions()
    {
        AffineMatrix8 result = new AffineMatrix8();
        result.Translate(GetX(), GetY());
        return result;
    }
}
