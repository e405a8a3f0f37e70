using System;

internal sealed class GraphicsContext : IDisposable
{
    private bool ujz;

    /// <summary>
    /// Shared across instances: once a creation mode fails, later calls start from the next mode
    /// and never retry it.
    /// </summary>
    private static int uka;

    private System.Drawing.Graphics ukb;

    private System.Drawing.Bitmap ukc;

    private GraphicsContext(System.Drawing.Graphics a, System.Drawing.Bitmap b)
    {
        this.ukb = a;
        this.ukc = b;
    }

    /// <summary>
    /// Creates a graphics context, falling back to a bitmap-based one when the screen context is unavailable.
    /// </summary>
    public static GraphicsContext Create()
    {
        int kIndex;
        // Mode 0 uses the screen context and mode 1 a 1×1 bitmap; the bitmap is created in both
        // cases so disposal is uniform.
        for (kIndex = uka; kIndex < 2; kIndex++)
        {
            System.Drawing.Bitmap ret = null;
            try
            {
                ret = new System.Drawing.Bitmap(1, 1);
                System.Drawing.Graphics g = kIndex == 0
                    ? System.Drawing.Graphics.FromHwnd(IntPtr.Zero)
                    : System.Drawing.Graphics.FromImage(ret);
                return new GraphicsContext(g, ret);
            }
            catch (Exception)
            {
                if (ret != null)
                {
                    ret.Dispose();
                }
            }

            System.Threading.Interlocked.CompareExchange(ref uka, kIndex + 1, kIndex);
        }

        // Reached only when both modes have failed.
        throw new InvalidOperationException(StringTable.DecodeString(2109499043));
    }

    /// <summary>
    /// Creates a graphics context with pixel units and high quality rendering.
    /// </summary>
    /// <param name="unit">The unit.</param>
    /// <param name="pixelOffsetMode">The offset mode for pixels.</param>
    /// <param name="smoothingMode">The smoothing mode for lines antialiasing</param>
    /// <returns>The graphics context.</returns>
    public static GraphicsContext CreateHighQuality(System.Drawing.GraphicsUnit unit, System.Drawing.Drawing2D.PixelOffsetMode pixelOffsetMode, System.Drawing.Drawing2D.SmoothingMode smoothingMode)
    {
        // The arguments are ignored; pixel units and high-quality modes are always applied.
        var pool = Create();
        pool.ukb.PageUnit = System.Drawing.GraphicsUnit.Pixel;
        pool.ukb.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
        pool.ukb.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        return pool;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources;
    /// false to release only unmanaged resources.</param>
    protected void ReleaseResources(bool disposing)
    {
        // Check to see if Dispose has already been called.
        if (this.ujz)
        {
            return;
        }

        // Runs only once; the disposing flag does not change what is released.
        this.ReleaseHandles();

        // Indicate that the object has been disposed.
        this.ujz = true;
    }

    /// <summary>
    /// Disposes the graphics and the bitmap.
    /// </summary>
    public void ReleaseHandles()
    {
        if (this.ukb != null)
        {
            this.ukb.Dispose();
            this.ukb = null;
        }

        if (this.ukc != null)
        {
            this.ukc.Dispose();
            this.ukc = null;
        }
    }

    /// <summary>
    /// Gets the horizontal resolution.
    /// </summary>
    public float GetDpiX()
    {
        if (this.ukb != null)
        {
            return this.ukb.DpiX;
        }

        // Falls back to 96 DPI once the graphics has been released.
        return 96f;
    }

    /// <summary>
    /// Gets the vertical resolution.
    /// </summary>
    public float GetDpiY()
    {
        if (this.ukb != null)
        {
            return this.ukb.DpiY;
        }

        return 96f;
    }

    /// <summary>
    /// Gets the device context.
    /// </summary>
    public IntPtr GetHdc()
    {
        if (this.ukb == null)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109499100));
        }

        return this.ukb.GetHdc();
    }

    /// <summary>
    /// Releases the device context.
    /// </summary>
    public void ReleaseHdc(IntPtr a)
    {
        // Unlike GetHdc, this does not check for a released graphics.
        this.ukb.ReleaseHdc(a);
    }

    /// <summary>
    /// Measures the passed text.
    /// </summary>
    public System.Drawing.SizeF MeasureText(string a, System.Drawing.Font b, System.Drawing.SizeF c, System.Drawing.StringFormat g)
    {
        if (this.ukb == null)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109498910));
        }

        // On Mono the text is measured at 1000 times the font size, with the constraint enlarged
        // by the same factor, and scaled back, for example a width of 5000 becomes 5.
        if (RuntimeInfo.IsMono())
        {
            int emLimit = 1000;
            using (var newFont = new System.Drawing.Font(b.FontFamily, b.Size * emLimit, b.Style, b.Unit))
            {
                var scaled = new System.Drawing.SizeF(c.Width * emLimit, c.Height * emLimit);
                var result = this.ukb.MeasureString(a, newFont, scaled, g);
                return new System.Drawing.SizeF(result.Width / emLimit, result.Height / emLimit);
            }
        }
        else
        {
            return this.ukb.MeasureString(a, b, c, g);
        }
    }
}
