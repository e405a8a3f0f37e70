/// <summary>
/// Converts between ArgbColor3 and Color2. An empty ArgbColor3 becomes Color2.Empty, and any other
/// goes through its ARGB integer; arrays are converted element by element. Wrap goes the other way
/// through ToArgb without an empty check.
/// </summary>
internal static class ResultConverter2
{
    public static Color2 ToResultOrEmpty(ArgbColor3 color)
    {
        if (color.IsEmpty())
        {
            return Color2.Empty;
        }

        return Color2.FromArgb(color.ToArgb());
    }

    public static Color2[] ToResults(ArgbColor3[] colors)
    {
        Color2[] array = new Color2[colors.Length];
        for (int index = 0; index < array.Length; index++)
        {
            array[index] = (colors[index].IsEmpty() ? Color2.Empty : Color2.FromArgb(colors[index].ToArgb()));
        }

        return array;
    }

    public static ArgbColor3 Wrap(Color2 color)
    {
        return new ArgbColor3(color.ToArgb());
    }
}
