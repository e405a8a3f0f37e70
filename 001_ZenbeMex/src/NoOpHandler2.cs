/// <summary>
/// Stroke renderer that draws nothing and always reports itself as not visible.
/// </summary>
internal sealed class NoOpHandler2 : StrokeRenderer
{
    public NoOpHandler2()
    {
    }

    public override void Draw(IPoint start, IPoint end, DrawingContext context)
    {
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsVisible()
    {
        return false;
    }
}
