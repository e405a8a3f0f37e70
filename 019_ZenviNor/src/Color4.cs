/// <summary>
/// Plain mutable color with four float channels, red, green, blue and alpha, stored as given with
/// no clamping or range check in the constructor or setters; Zero() returns all four at 0. Because
/// it is a struct, a copy returned from a getter or passed by value won't see later Set calls on
/// the original.
/// </summary>
internal struct Color4
{
    private float red;
    private float green;
    private float blue;
    private float alpha;

    public Color4(float red, float green, float blue, float alpha)
    {
        this.red = red;
        this.green = green;
        this.blue = blue;
        this.alpha = alpha;
    }

    public static Color4 Zero()
    {
        return new Color4(0f, 0f, 0f, 0f);
    }

    public float GetRed()
    {
        return this.red;
    }

    public void SetRed(float value)
    {
        this.red = value;
    }

    public float GetGreen()
    {
        return this.green;
    }

    public void SetGreen(float value)
    {
        this.green = value;
    }

    public float GetBlue()
    {
        return this.blue;
    }

    public void SetBlue(float value)
    {
        this.blue = value;
    }

    public float GetAlpha()
    {
        return this.alpha;
    }

    public void SetAlpha(float value)
    {
        this.alpha = value;
    }
}
