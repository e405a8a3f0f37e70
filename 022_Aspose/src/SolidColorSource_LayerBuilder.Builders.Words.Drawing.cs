/*
 * Combiner that ignores both inputs and returns one fixed ARGB value, taken from a Color or a raw
 * int.
 */
using Aspose.PSD;

internal sealed class SolidColorSource : ICombiner
{
    private int color;

    public SolidColorSource(Color defaultColor)
    {
        color = defaultColor.ToArgb();
    }

    public SolidColorSource(int color)
    {
        this.color = color;
    }

    public int Combine(int x, int y)
    {
        return color;
    }
}
