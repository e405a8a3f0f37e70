/*
 * Returns the size of the visible clip bounds of a Graphics created for a null window handle. It
 * falls back to 1024×768 only when SecurityException is thrown, and any other exception
 * propagates.
 */
using Aspose.Drawing;
using System;
using System.Security;

internal static class ScreenSizeProvider
{
    public static Aspose.Drawing.Size GetVisibleSize()
    {
        Aspose.Drawing.Size size = new Aspose.Drawing.Size(1024, 768);
        try
        {
            using (Aspose.Drawing.Graphics graphics = Aspose.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.VisibleClipBounds.Size.ToSize();
            }
        }
        catch (SecurityException)
        {
            return size;
        }
    }
}
