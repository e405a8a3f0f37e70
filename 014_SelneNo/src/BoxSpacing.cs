/// <summary>
/// A BrushStyle that only stores four points, A to D, as separate X and Y floats behind get and set
/// methods. Nothing here reads the points, relates them to each other or checks their values.
/// </summary>
internal sealed class BoxSpacing : BrushStyle
{
    /// <summary>
    /// The setters store any float, including NaN or infinity, and each field stays 0 until it is
    /// set.
    /// </summary>
    private float pointAX;

    private float pointAY;

    private float pointBX;

    private float pointBY;

    private float pointCX;

    private float pointCY;

    private float pointDX;

    private float pointDY;

    public float GetPointAX()
    {
        return pointAX;
    }

    public void SetPointAX(float value)
    {
        pointAX = value;
    }

    public float GetPointAY()
    {
        return pointAY;
    }

    public void SetPointAY(float value)
    {
        pointAY = value;
    }

    public float GetPointBX()
    {
        return pointBX;
    }

    public void SetPointBX(float value)
    {
        pointBX = value;
    }

    public float GetPointBY()
    {
        return pointBY;
    }

    public void SetPointBY(float value)
    {
        pointBY = value;
    }

    public float GetPointCX()
    {
        return pointCX;
    }

    public void SetPointCX(float value)
    {
        pointCX = value;
    }

    public float GetPointCY()
    {
        return pointCY;
    }

    public void SetPointCY(float value)
    {
        pointCY = value;
    }

    public float GetPointDX()
    {
        return pointDX;
    }

    public void SetPointDX(float value)
    {
        pointDX = value;
    }

    public float GetPointDY()
    {
        return pointDY;
    }

    public void SetPointDY(float value)
    {
        pointDY = value;
    }
}
