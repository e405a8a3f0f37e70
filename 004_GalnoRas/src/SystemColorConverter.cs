using System;
using System.Drawing;

[MetadataAttribute("Manual porting by design.")]
internal static class SystemColorConverter
{
    internal static Color ToDrawingColor(ArgbColor3 color)
    {
        // An empty color maps to Color.Empty, not to a transparent ARGB color.
        bool flag = color.IsEmpty();
        Color result;
        if (flag)
        {
            result = Color.Empty;
        }
        else
        {
            // The fallback color resolves to the system window color current at the time of the
            // call.
            bool flag2 = color == ArgbColor3.FallbackColor;
            if (flag2)
            {
                result = SystemColors.Window;
            }
            else
            {
                result = Color.FromArgb(color.ToArgb());
            }
        }
        return result;
    }

    internal static ArgbColor3 FromDrawingColor(Color color)
    {
        // Goes through ARGB, so a system color is stored as its current fixed value.
        return new ArgbColor3(color.ToArgb());
    }

    internal static ArgbColor3 ParseColorName(string name)
    {
        Color color = Color.Empty;
        // Matching is case-insensitive. A null name throws here.
        string text = name.ToLowerInvariant();
        switch (text)
        {
            case "windowtext":
                color = SystemColors.WindowText;
                break;
            case "window":
                color = SystemColors.Window;
                break;
        }
        // Names other than windowtext and window yield the ARGB of Color.Empty.
        return new ArgbColor3(color.ToArgb());
    }
}
