/*
 * Wraps a GDI+ Graphics object and the 1x1 Bitmap created alongside it, so callers can read DPI,
 * clipping and transforms, get a device context, or measure text. CreateDefault first tries a
 * screen-based Graphics and falls back to drawing on the bitmap, recording a failure in a static
 * field so later calls skip the failed route. ReleaseResources disposes both objects and nulls
 * them; afterwards the DPI getters return 96, the clip and transform getters return null, and
 * AcquireHdc and MeasureText throw.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

internal sealed class GraphicsContext : IDisposable
{
    private bool disposed;
    /// <summary>
    /// Index of the first creation route to try, shared by all instances; it only increases, so a
    /// route that failed once is not retried.
    /// </summary>
    private static int firstAttempt;
    private Graphics graphics;
    private Bitmap bitmap;

    private GraphicsContext(Graphics graphics, Bitmap bitmap)
    {
        this.graphics = graphics;
        this.bitmap = bitmap;
    }

    public static GraphicsContext CreateDefault()
    {
        // Route 0 uses Graphics.FromHwnd(IntPtr.Zero), a screen-based Graphics; route 1 draws on
        // the bitmap. Both routes create the bitmap, and the returned context owns it.
        for (int i = firstAttempt; i < 2; ++i)
        {
            Bitmap bitmap = null;
            try
            {
                bitmap = new Bitmap(1, 1);
                Graphics graphics;
                if (i == 0)
                {
                    graphics = Graphics.FromHwnd(IntPtr.Zero);
                }
                else
                {
                    graphics = Graphics.FromImage((Image)bitmap);
                }

                return new GraphicsContext(graphics, bitmap);
            }
            catch (Exception)
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }

                // CompareExchange advances the index only if no other thread already moved it, so
                // concurrent failures of route 0 cannot skip route 1.
                System.Threading.Interlocked.CompareExchange(ref firstAttempt, i + 1, i);
            }
        }

        // Reached when both routes throw, or when firstAttempt is already 2.
        throw new InvalidOperationException(StringDecoder.DecodeString(312606831));
    }

    /// <summary>
    /// Sets pixel page units and high-quality pixel offset and smoothing on a context from
    /// CreateDefault.
    /// </summary>
    public static GraphicsContext CreateConfigured(GraphicsUnit pageUnit, PixelOffsetMode pixelOffsetMode, SmoothingMode smoothingMode)
    {
        GraphicsContext context = CreateDefault();
        context.graphics.PageUnit = GraphicsUnit.Pixel;
        context.graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        context.graphics.SmoothingMode = SmoothingMode.HighQuality;
        return context;
    }

    public void Dispose()
    {
        Dispose2(true);
        GC.SuppressFinalize((object)this);
    }

    /// <summary>
    /// The disposed flag makes repeat calls do nothing.
    /// </summary>
    protected void Dispose2(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        ReleaseResources();
        disposed = true;
    }

    /// <summary>
    /// Public and repeatable: each object is disposed once and its field nulled, which the null
    /// checks in the other members test for.
    /// </summary>
    public void ReleaseResources()
    {
        if (graphics != null)
        {
            graphics.Dispose();
            graphics = null;
        }

        if (bitmap != null)
        {
            bitmap.Dispose();
            bitmap = null;
        }
    }

    public float GetHorizontalDpi()
    {
        // 96 is returned once resources are released.
        if (graphics == null)
        {
            return 96f;
        }

        return graphics.DpiX;
    }

    public float GetVerticalDpi()
    {
        if (graphics == null)
        {
            return 96f;
        }

        return graphics.DpiY;
    }

    public Graphics GetGraphics()
    {
        return graphics;
    }

    public Bitmap GetBitmap()
    {
        return bitmap;
    }

    public Region GetClipRegion()
    {
        if (graphics == null)
        {
            return null;
        }

        return graphics.Clip;
    }

    public Matrix GetTransform()
    {
        if (graphics == null)
        {
            return null;
        }

        return graphics.Transform;
    }

    /// <summary>
    /// The handle must go back through ReleaseHdc before the Graphics is used again, since GDI+
    /// rejects most calls while a device context is held.
    /// </summary>
    public IntPtr AcquireHdc()
    {
        if (graphics == null)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312606832));
        }

        return graphics.GetHdc();
    }

    public void ReleaseHdc(IntPtr hdc)
    {
        graphics.ReleaseHdc(hdc);
    }

    public SizeF MeasureText(string text, Font font, SizeF layoutArea, StringFormat format)
    {
        if (graphics == null)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312606770));
        }

        // In this branch the font and layout area are scaled up by 1000 before measuring and the
        // result is divided back, so a font size of 10 is measured at 10000.
        if (RuntimePlatform.IsNeverEnabled())
        {
            const int siz = 1000;
            var rf = new Font(font.FontFamily, font.Size * siz);
            var sz = graphics.MeasureString(text, rf, new SizeF(layoutArea.Width * siz, layoutArea.Height * siz), format);
            return new SizeF(sz.Width / siz, sz.Height / siz);
        }

        return graphics.MeasureString(text, font, layoutArea, format);
    }
}
