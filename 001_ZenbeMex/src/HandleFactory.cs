using System;

/// <summary>
/// Creates graphics contexts that are not bound to a device handle.
/// </summary>
internal sealed class HandleFactory : IRasterizer
{
    /// <summary>
    /// The handle is IntPtr.Zero, so the context is bound to no device; every other argument is
    /// passed through unchanged.
    /// </summary>
    public HandleFactory()
    {
    }

    public CellStyle Rasterize(Color2 baseContext, int mode, int x, int y, Color2 m, int paintWidth, bool returnHDC)
    {
        return new CellStyle(new IntPtr?(IntPtr.Zero), baseContext, mode, x, y, m, paintWidth, returnHDC);
    }
}
