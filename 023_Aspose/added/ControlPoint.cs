using System;

/// <summary>
/// Floating-point point: GetX() gives x, v() and GetY() give y, as its callers read them;
/// Empty() is the zero point.
/// </summary>
[Serializable]
internal struct ControlPoint
{
    private float x;
    private float y;

    public ControlPoint(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static ControlPoint Empty()
    {
        return default(ControlPoint);
    }

    public float v()
    {
        return this.y;
    }

    public float GetX()
    {
        return this.x;
    }

    public void SetX(float value)
    {
        this.x = value;
    }

    public float GetY()
    {
        return this.y;
    }

    public void SetY(float value)
    {
        this.y = value;
    }
}
