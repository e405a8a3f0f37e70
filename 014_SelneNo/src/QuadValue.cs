using System;

internal sealed class QuadValue : ResourceHolder
{
    #region Fields

    private readonly float _fourth;
    private readonly float _first;
    private readonly float _second;
    private readonly float _third;

    #endregion Fields

    #region ctor

    public QuadValue(float first, float second, float third, float fourth)
        : base(ValueKind2.Quad)
    {
        _first = first;
        _second = second;
        _third = third;
        _fourth = fourth;
    }

    #endregion

    #region Methods

    public float GetFourth()
    {
        return _fourth;
    }

    public float GetFirst()
    {
        return _first;
    }

    public float GetSecond()
    {
        return _second;
    }

    public float GetThird()
    {
        return _third;
    }

    public override string ToString()
    {
        return String.Format(CssMeasure.NumberFormat, StringTable.GetString(1523001341), GetFirst(), GetSecond(),
                                               GetThird(), GetFourth());
    }
    #endregion Methods
}
