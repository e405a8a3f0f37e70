/// <summary>
/// Pairs a color with a float position in two serialized fields; the int constructor wraps its
/// argument in an ArgbColor first, and the accessors read or replace each value without any checks,
/// so any position value is accepted.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ColorStop
{
    [Serialized] private float position;
    [Serialized] private ArgbColor color = ArgbColor.Color00000000;


    [DefaultConstructor]
    public ColorStop(ArgbColor color, float position)
    {
        this.color = color;
        this.position = position;
    }


    public ColorStop(int argb, float position)
        : this(new ArgbColor(argb), position)
    {
    }


    public ArgbColor GetColor()
    {
        return color;
    }


    public void SetColor(ArgbColor value)
    {
        color = value;
    }


    public float GetPosition()
    {
        return position;
    }


    public void SetPosition(float value)
    {
        position = value;
    }
} //end class ColorStop
