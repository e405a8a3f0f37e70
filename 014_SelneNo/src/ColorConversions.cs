/*
 * Converts between ArgbColor and System.Drawing.Color through their 32-bit ARGB value, mapping an
 * empty ArgbColor to Color.Empty in both the single and the array form.
 */
using System.Drawing;

internal static class ColorConversions {
    public static Color ToColor(ArgbColor a) {
        if (!a.IsEmpty()) {
            return Color.FromArgb(a.ToArgb());
        }
        return Color.Empty;
    }
    public static Color[] ToColors(ArgbColor[] a) {
        Color[] colors = new Color[a.Length];
        for (int i = 0; i < colors.Length; i++) {
            colors[i] = a[i].IsEmpty() ? Color.Empty : Color.FromArgb(a[i].ToArgb());
        }
        return colors;
    }
    public static ArgbColor FromColor(Color a) {
        return new ArgbColor(a.ToArgb());
    }
}
