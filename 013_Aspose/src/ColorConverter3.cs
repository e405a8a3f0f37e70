/*
 * Converts between packed ARGB colors and drawing Colors; a packed value whose jfe() is true
 * becomes Color.Empty, any other goes through Color.FromArgb, and FromColor packs Color.ToArgb.
 */
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;

internal static class ColorConverter3
{
    #region Methods

    public static Color ToColor(PackedColor d)
    {
        return d.jfe() ? Color.Empty : Color.FromArgb(d.n());
    }

    public static Color[] ToColorArray(PackedColor[] d)
    {
        Color[] r = new Color[d.Length];

        for (int i = 0; i < r.Length; i++)
        {
            r[i] = d[i].jfe() ? Color.Empty : Color.FromArgb(d[i].n());
        }

        return r;
    }

    public static PackedColor FromColor(Color d)
    {
        return new PackedColor(d.ToArgb());
    }
    #endregion
}
