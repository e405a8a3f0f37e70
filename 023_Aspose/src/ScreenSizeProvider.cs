/// Acquires default screen resolution.
internal static class ScreenSizeProvider {
    /// <summary>
    /// Gets the default screen resolution.
    /// </summary>
    public static System.Drawing.Size GetScreenSize() {
        // Returned only when the screen query throws SecurityException; any other exception
        // reaches the caller.
        System.Drawing.Size fallback = new System.Drawing.Size(1024, 768);
        try {
            System.Drawing.RectangleF bounds;
            // IntPtr.Zero gives a Graphics for the screen, which is disposed once its bounds are
            // read.
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero)) {
                bounds = graphics.VisibleClipBounds;
            }
            System.Drawing.SizeF size = bounds.Size;
            // ToSize truncates, so a width of 1023.7 becomes 1023.
            return size.ToSize();
        }
        catch (System.Security.SecurityException) {
            return fallback;
        }
    }
}
