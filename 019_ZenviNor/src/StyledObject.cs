/// <summary>
/// Adds one AffineMatrix7 to ImageWrapper2; it is stored and returned exactly as set.
/// </summary>
internal abstract class StyledObject : ImageWrapper2
{
    private AffineMatrix7 style;
    public AffineMatrix7 GetStyle()
    {
        return this.style;
    }

    public void SetStyle(AffineMatrix7 value)
    {
        this.style = value;
    }
}
