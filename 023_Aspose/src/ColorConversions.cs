/*
 * Converts between ArgbColor and System.Drawing.Color through the 32-bit ARGB value; an empty
 * ArgbColor becomes Color.Empty.
 */
using Systemdrawing = global::System.Drawing;

internal static class ColorConversions
{
    public static Systemdrawing.Color ToColor(ArgbColor color)
    {
        if (!color.IsEmpty())
        {
            return Systemdrawing.Color.FromArgb(color.ToArgb());
        }
        return Systemdrawing.Color.Empty;
    }

    public static ArgbColor FromColor(Systemdrawing.Color color)
    {
        return new ArgbColor(color.ToArgb());
    }
}
