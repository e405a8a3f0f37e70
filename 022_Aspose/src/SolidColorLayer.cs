/*
 * Color layer that stores the color it is given as one packed ARGB integer.
 */
using Aspose.PSD;

internal sealed class SolidColorLayer : ColorLayerBase
{
    private int argb;

    private byte flags;

    public SolidColorLayer(Color color)
    {
        argb = color.ToArgb();
    }
}
