/// <summary>
/// A floating-point two-component vector; its width and height are its x and y.
/// </summary>
internal struct Dimensions2
{
    private readonly float x;

    private readonly float y;

    public Dimensions2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public float GetX()
    {
        return this.x;
    }

    public float GetY()
    {
        return this.y;
    }

    public float GetWidth()
    {
        return this.x;
    }

    public float GetHeight()
    {
        return this.y;
    }
}
