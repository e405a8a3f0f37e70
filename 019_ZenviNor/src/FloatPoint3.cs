/// <summary>
/// Mutable pair of float coordinates, built through Create and read or changed one coordinate at a
/// time.
/// </summary>
internal struct FloatPoint3
{
    public static readonly FloatPoint3 Empty;

    private float x;

    private float y;

    private FloatPoint3(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// True only when both coordinates equal 0; -0f also compares equal to 0f.
    /// </summary>
    public bool IsZero()
    {
        if (x == 0f)
        {
            return y == 0f;
        }

        return false;
    }

    public float GetX()
    {
        return x;
    }

    public void SetX(float value)
    {
        x = value;
    }

    public float GetY()
    {
        return y;
    }

    public void SetY(float value)
    {
        y = value;
    }

    public static FloatPoint3 Create(float x, float y)
    {
        return new FloatPoint3(x, y);
    }
}
