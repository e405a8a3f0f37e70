using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Represents a GDI+ drawing surface.
/// </summary>
internal sealed class ScratchGraphics : IDisposable
{
    /// <summary>
    /// The 1x1 bitmap is owned by this instance and released together with the Graphics object.
    /// </summary>
    private Bitmap bitmap;
    /// <summary>
    /// Releases all resources used by this <see cref="ScratchGraphics" /> .
    /// </summary>
    public void Dispose()
    {
        this.Dispose3(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the resources used by this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
    /// </param>
    protected void Dispose3(bool disposing)
    {
        if (this.disposed)
        {
            return;
        }
        this.ReleaseResources();
        this.disposed = true;
    }

    /// <summary>
    /// The disposed
    /// </summary>
    private bool disposed;
    /// <summary>
    /// Number of failed initializations
    /// </summary>
    static private int failedIntializationsCount;
    /// <summary>
    /// The current Graphics object.
    /// </summary>
    private Graphics currentGraphics;

    /// <summary>
    /// Prevents a default instance of the <see cref="ScratchGraphics" /> class from being created.
    /// </summary>
    /// <param name="graphics">The graphics.</param>
    /// <param name="bitmap">The bitmap.</param>
    private ScratchGraphics(Graphics graphics, Bitmap bitmap)
    {
        this.currentGraphics = graphics;
        this.bitmap = bitmap;
    }

    /// <summary>
    /// Creates an instance of the <see cref="ScratchGraphics" /> class.
    /// </summary>
    /// <returns>Returns a new instance of the <see cref="ScratchGraphics" /> class.</returns>
    static public ScratchGraphics Create()
    {
        // The count is static and only ever grows, so after a screen-based Graphics has failed
        // once, every later call in the process goes straight to the bitmap-backed one. After two
        // failures every call throws without trying anything.
        for (int i = failedIntializationsCount; i < 2; i++)
        {
            Bitmap bitmap = null;
            try
            {
                bitmap = new Bitmap(1, 1);
                return new ScratchGraphics(
                    i == 0 ? Graphics.FromHwnd(IntPtr.Zero) : Graphics.FromImage(bitmap), bitmap);
            }
            catch (Exception)
            {
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }

                // The count only moves past the step that just failed, so failures on several
                // threads advance it by one step at a time.
                System.Threading.Interlocked.CompareExchange(ref failedIntializationsCount, i + 1, i);
            }
        }
        throw new InvalidOperationException(StringTable.GetString(1523014806));
    }

    /// <summary>
    /// Creates an instance of the <see cref="ScratchGraphics" /> class set up for pixel units and high quality rendering.
    /// </summary>
    /// <param name="graphicsUnit">A new <see cref="GraphicsUnit" />.</param>
    /// <param name="pixelOffsetMode">A new <see cref="PixelOffsetMode" />.</param>
    /// <param name="smoothingMode">A new <see cref="SmoothingMode" />.</param>
    /// <returns>A new instance of the <see cref="ScratchGraphics" /> class.</returns>
    static public ScratchGraphics CreateConfigured(
        GraphicsUnit graphicsUnit,
        PixelOffsetMode pixelOffsetMode,
        SmoothingMode smoothingMode)
    {
        // The three arguments are not read; every instance is set to pixel units and high-quality
        // offset and smoothing.
        ScratchGraphics graphicsContext = ScratchGraphics.Create();
        graphicsContext.currentGraphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
        graphicsContext.currentGraphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        graphicsContext.currentGraphics.SmoothingMode = SmoothingMode.HighQuality;
        return graphicsContext;
    }

    /// <summary>
    /// Releases the fields of this instance.
    /// </summary>
    public void ReleaseResources()
    {
        // Each field is set to null after disposal so that a repeated call does nothing, and so
        // that the getters below fall back to 96 DPI or null.
        if (this.currentGraphics != null)
        {
            this.currentGraphics.Dispose();
            this.currentGraphics = null;
        }
        if (this.bitmap != null)
        {
            this.bitmap.Dispose();
            this.bitmap = null;
        }
    }

    /// <summary>
    /// Gets the DPI X option.
    /// </summary>
    /// <returns>Returns the DPI X option.</returns>
    public float DpiX()
    {
        if (this.currentGraphics != null)
        {
            return this.currentGraphics.DpiX;
        }
        // 96 DPI is the value returned once the Graphics object has been released.
        return 96;
    }

    /// <summary>
    /// Gets the DPI Y option.
    /// </summary>
    /// <returns>Returns the DPI Y option.</returns>
    public float DpiY()
    {
        if (this.currentGraphics != null)
        {
            return this.currentGraphics.DpiY;
        }
        return 96;
    }

    /// <summary>
    /// Gets a <see cref="Graphics" /> instance from this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <returns>
    /// Returns a <see cref="Graphics" /> instance from this <see cref="ScratchGraphics" />.
    /// </returns>
    public Graphics GetGraphics()
    {
        return this.currentGraphics;
    }

    /// <summary>
    /// Gets a <see cref="Bitmap" /> instance from this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <returns>
    /// Returns a <see cref="Bitmap" /> instance from this <see cref="ScratchGraphics" />.
    /// </returns>
    public Bitmap GetBitmap()
    {
        return this.bitmap;
    }

    /// <summary>
    /// Gets a <see cref="Region" /> instance from this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <returns>
    /// Returns a <see cref="Region" /> instance from this <see cref="ScratchGraphics" />.
    /// </returns>
    public Region GetClip()
    {
        if (this.currentGraphics != null)
        {
            return this.currentGraphics.Clip;
        }
        return null;
    }

    /// <summary>
    /// Gets a <see cref="Matrix" /> instance from this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <returns>
    /// Returns a <see cref="Matrix" /> instance from this <see cref="ScratchGraphics" />.
    /// </returns>
    public Matrix GetTransform()
    {
        if (this.currentGraphics != null)
        {
            return this.currentGraphics.Transform;
        }
        return null;
    }

    /// <summary>
    /// Gets a Win32 <c>HDC</c> from this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <returns>Returns a Win32 <c>HDC</c> from this <see cref="ScratchGraphics" />.</returns>
    public IntPtr GetDeviceContext()
    {
        if (this.currentGraphics == null)
        {
            throw new InvalidOperationException(StringTable.GetString(1523015541));
        }
        return this.currentGraphics.GetHdc();
    }

    /// <summary>
    /// Releases a Win32 <c>HDC</c> from this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <param name="deviceContext">The Win32 device context to release.</param>
    public void ReleaseDeviceContext(IntPtr deviceContext)
    {
        // No null check is made here; calling this after release throws NullReferenceException
        // rather than InvalidOperationException.
        this.currentGraphics.ReleaseHdc(deviceContext);
    }

    /// <summary>
    /// Measures a string using this <see cref="ScratchGraphics" />.
    /// </summary>
    /// <param name="valueToMeasure">The string to measure.</param>
    /// <param name="fontToMeasureWith">The font to measure the string with.</param>
    /// <param name="constrainToSize">The height and width to restrict the measurement area to.</param>
    /// <param name="measuringBehavior">A stringformat instance to use in the measuring proccess.</param>
    /// <returns>Returns a <see cref="SizeF" /> instance containing the measurement of the string with the given constraints.</returns>
    /// <exception cref="InvalidOperationException">The GDI+ Graphics instance is null.</exception>
    public SizeF MeasureText(string valueToMeasure, Font fontToMeasureWith, SizeF constrainToSize, StringFormat measuringBehavior)
    {
        if (this.currentGraphics == null)
        {
            throw new InvalidOperationException(StringTable.GetString(1523015499));
        }
        // On POSIX platforms the text is measured with a font 1000 times larger and the result is
        // scaled back down, so small sizes keep more precision. For example, a 12pt font is
        // measured at 12000pt and a width of 48000 becomes 48.
        if (PlatformFlags2.IsPosixPlatform())
        {
            unchecked
            {

                const int mono_unit = 1000;
                using (Font fontMono = new System.Drawing.Font(fontToMeasureWith.FontFamily,
                    fontToMeasureWith.Size * mono_unit, fontToMeasureWith.Style, fontToMeasureWith.Unit))
                {
                    SizeF scaledConstraint = new SizeF(constrainToSize.Width * mono_unit, constrainToSize.Height * mono_unit);
                    SizeF oldOutput = this.currentGraphics.MeasureString(valueToMeasure, fontMono, scaledConstraint, measuringBehavior);
                    // The size constraint is enlarged by the same factor as the font.
                    return new SizeF(oldOutput.Width / mono_unit, oldOutput.Height / mono_unit);
                }
            }
        }
        return this.currentGraphics.MeasureString(
            valueToMeasure,
            fontToMeasureWith,
            constrainToSize,
            measuringBehavior);
    }
}
