/// <summary>
/// Pairs an ArgbColor with a float position. Internal code can replace the color later, but the
/// position is set only by the constructor.
/// </summary>
[Tag]
internal sealed class GradientStop
{
    private ArgbColor color;

    private float position;

    public GradientStop(ArgbColor color, float position)
    {
        this.SetColor(color);
        this.SetPosition(position);
    }

    public ArgbColor GetColor() => this.color;

    internal void SetColor(ArgbColor value) => this.color = value;

    public float GetPosition() => this.position;

    private void SetPosition(float value) => this.position = value;
}
