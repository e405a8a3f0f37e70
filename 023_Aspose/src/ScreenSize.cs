using System;
using System.Drawing;
using System.Security;

/// <summary>
/// Provides the size of the screen.<para />
/// Обеспечивает получение размера экрана.
/// </summary>
internal static class ScreenSize
{
    /// <summary>
    /// Gets the size of the screen.
    /// </summary>
    /// <returns>The visible screen size, or a default size.</returns>
    public static Size GetVisibleClipSize()
    {
        var defaultSize = new Size(0x400, 0x300);
        try
        {
            using var graphics = Graphics.FromHwnd(IntPtr.Zero);
            var bounds = graphics.VisibleClipBounds;

            var size = bounds.Size;

            return size.ToSize();
        }
        catch (SecurityException)
        {
            return defaultSize;
        }
    }
}
