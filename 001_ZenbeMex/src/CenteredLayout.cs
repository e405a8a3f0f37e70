/// <summary>
/// Supplies ScaleOperation's hooks for centre-based positions: Fold subtracts half the size, Shift
/// adds it back, Spread returns the value unchanged and Stretch returns the size.
/// </summary>
internal sealed class CenteredLayout : ScaleOperation
{
    public CenteredLayout(bool flag) : base(flag)
    {
    }

    protected override float Fold(float value, float size)
    {
        return value - size / 2f;
    }

    protected override float Spread(float value, float size)
    {
        return value;
    }

    protected override float Shift(float value, float size)
    {
        return value + size / 2f;
    }

    protected override float Stretch(float value, float size)
    {
        return size;
    }
}
