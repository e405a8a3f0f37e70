/*
 * Pairs a Rectangle with a double ratio. Both are assigned only in the constructor and exposed
 * through getters, and the ratio's range is not checked.
 */
using GalnoRas.Parser.Data;

internal class PlacedBounds
{
    private Rectangle bounds;
    private double ratio;

    public PlacedBounds(Rectangle rectangle, double value)
    {
        SetBounds(rectangle);
        SetRatio(value);
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(Rectangle value)
    {
        bounds = value;
    }
    public double GetRatio()
    {
        return ratio;
    }

    private void SetRatio(double value)
    {
        ratio = value;
    }
}
