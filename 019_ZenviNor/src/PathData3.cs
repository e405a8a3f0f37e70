/// <summary>
/// Pairs an array of Color2 values with a parallel array of alpha bytes. GetPoints returns the
/// colors, GetValues the alphas, and GetCount the length of the colors array. The single-array
/// constructor adds zeroed alphas, and the two-array constructor keeps both arrays as given. The
/// count constructor copies only the first count entries when count is below the colors length, and
/// otherwise keeps the arrays as given. FromRecordSource splits GetY ColorBytes items into colors
/// and alphas. FromAlternateSource converts GetPaletteOffset palette colors through ARGB and leaves
/// the alphas zero. Both return null for a null source.
/// </summary>
internal sealed class PathData3
{
    private Color2[] colors;

    private byte[] alphas;

    public PathData3(Color2[] colors)
    {
        this.colors = colors;
        alphas = new byte[colors.Length];
    }

    public PathData3(Color2[] colors, byte[] alphas)
    {
        this.colors = colors;
        this.alphas = alphas;
    }

    public PathData3(Color2[] colors, byte[] alphas, int count)
    {
        if (count >= colors.Length)
        {
            this.colors = colors;
            this.alphas = alphas;
            return;
        }

        Color2[] array = new Color2[count];
        byte[] array2 = new byte[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = colors[i];
            array2[i] = alphas[i];
        }

        this.colors = array;
        this.alphas = array2;
    }

    public byte[] GetValues()
    {
        return alphas;
    }

    public Color2[] GetPoints()
    {
        return colors;
    }

    public int GetCount()
    {
        return colors.Length;
    }

    public static PathData3 FromRecordSource(PositionedItems source)
    {
        if (source == null)
        {
            return null;
        }

        Color2[] array = new Color2[(int)source.GetY()];
        byte[] array2 = new byte[(int)source.GetY()];
        for (int i = 0; i < source.GetY(); i++)
        {
            ColorBytes item = source.GetItems()[i];
            array[i] = item.ToColor();
            array2[i] = item.GetAlpha();
        }

        return new PathData3(array, array2);
    }

    public static PathData3 FromAlternateSource(PaletteData palette)
    {
        if (palette == null)
        {
            return null;
        }

        Color2[] array = new Color2[(int)palette.GetPaletteOffset()];
        palette.GetPaletteOffset();
        for (int i = 0; i < palette.GetPaletteOffset(); i++)
        {
            array[i] = Color2.FromArgb(palette.GetColors()[i].ToArgb());
        }

        return new PathData3(array);
    }
}
