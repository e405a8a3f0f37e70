/// <summary>
/// Holds draw options as plain fields behind get/set pairs with no validation; the constructor
/// takes only the density and fills the rest with fixed starting values: width 10, height 2, margin
/// 60 and scale 0.5, each changeable afterwards through its setter.
/// </summary>
internal sealed class RenderOptions5 : IDrawOptions
{
    private int density;
    private double width;
    private double height;
    private double margin;
    private double scale;

    public RenderOptions5(int density)
    {
        SetDensity(density);
        SetWidth(10);
        SetHeight(2);
        SetMargin(60);
        SetScale(0.5);
    }

    public int GetDensity() { return density; }

    public void SetDensity(int value) { density = value; }

    public double GetWidth() { return width; }

    public void SetWidth(double value) { width = value; }

    public double GetHeight() { return height; }

    public void SetHeight(double value) { height = value; }

    public double GetMargin() { return margin; }

    public void SetMargin(double value) { margin = value; }

    public double GetScale() { return scale; }

    public void SetScale(double value) { scale = value; }
}
