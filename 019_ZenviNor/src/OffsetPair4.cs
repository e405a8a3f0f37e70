/// <summary>
/// Keeps an X and a Y float offset with plain accessors, and IsFlagSet reports whether inherited
/// flag 13 is set.
/// </summary>
internal sealed class OffsetPair4 : ContextBase3
{
    private float offsetX;

    private float offsetY;

    public bool IsFlagSet()
    {
        return HasFlag(13);
    }

    public float GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(float value)
    {
        offsetX = value;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(float value)
    {
        offsetY = value;
    }
}
