/// <summary>
/// Pairs an ArgbColor with a float position, both set by the constructor.
/// </summary>
internal sealed class ColorStop
{
    private float position;
    private ArgbColor color = ArgbColor.Transparent;

    public ColorStop(ArgbColor color, float position)
    {
        this.color = color;
        this.position = position;
    }
}
