/*
 * Wraps a render bridge and a 1x1 raster image so callers can read DPI, get or release a native
 * handle and measure text. Create tries two ways to build the bridge and records failed ways in a
 * static counter shared across all instances; CreateWithSettings then applies fixed pixel,
 * anti-alias and high-quality settings. Dispose and ReleaseResources free the bridge, then the
 * image, and null both, after which the DPI getters return 96 and GetHandle and MeasureText throw.
 */
using System;
using System.Threading;

internal sealed class DeviceContext3 : IDisposable
{
    private bool disposed;
    private static int firstAttempt;
    private RenderBridge bridge;
    private RasterImage3 image;

    private DeviceContext3(RenderBridge bridge, RasterImage3 image)
    {
        this.bridge = bridge;
        this.image = image;
    }

    /// <summary>
    /// The static firstAttempt moves past each strategy once it fails, so later calls skip it.
    /// Once it reaches 2, every call throws at once.
    /// </summary>
    public static DeviceContext3 Create()
    {
        for (int attempt = firstAttempt; attempt < 2; attempt++)
        {
            RasterImage3 image = null;
            try
            {
                image = new RasterImage3(1, 1);
                // Strategy 0 builds the bridge from a zero handle; strategy 1 builds it from the
                // 1x1 image. In both cases the context owns the image and disposes it later.
                RenderBridge bridge = attempt == 0
                    ? RenderBridge.Create(IntPtr.Zero)
                    : RenderBridge.FromHandle(image);
                return new DeviceContext3(bridge, image);
            }
            catch (Exception)
            {
                if (image != null)
                {
                    image.Dispose();
                }

                // CompareExchange advances the counter only if it still equals this attempt, so
                // two threads failing the same strategy move it forward once, not twice.
                Interlocked.CompareExchange(ref firstAttempt, attempt + 1, attempt);
            }
        }

        throw new InvalidOperationException(ResourceStrings2.GetString(-923575020));
    }

    public static DeviceContext3 CreateWithSettings(UnitKind unit, HintMode hint, Image2 style)
    {
        DeviceContext3 context = Create();
        context.bridge.SetColor(UnitKind.Pixel);
        context.bridge.SetShader(HintMode.AntiAlias);
        context.bridge.SetStyle(Image2.HighQuality);
        return context;
    }

    public void Dispose()
    {
        Dispose7(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose7(bool disposing)
    {
        // The flag makes a second Dispose a no-op.
        if (disposed)
        {
            return;
        }

        ReleaseResources();
        disposed = true;
    }

    public void ReleaseResources()
    {
        if (bridge != null)
        {
            bridge.Dispose();
            bridge = null;
        }

        if (image != null)
        {
            image.Dispose();
            image = null;
        }
    }

    public float GetHorizontalDpi()
    {
        if (bridge == null)
        {
            return 96f;
        }

        return bridge.GetOpacity();
    }

    public float GetVerticalDpi()
    {
        if (bridge == null)
        {
            return 96f;
        }

        return bridge.GetScale();
    }

    public IntPtr GetHandle()
    {
        if (bridge == null)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923574537));
        }

        return bridge.GetHandle();
    }

    public void SetHandle(IntPtr handle)
    {
        bridge.Release(handle);
    }

    public FloatPoint MeasureText(string text, TextFont font, FloatPoint layoutArea, RenderState3 state)
    {
        if (bridge == null)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923574615));
        }

        if (RuntimeHelper.GetPlatform() == PlatformKind.Mono)
        {
            // On Mono the font size and layout area are scaled up by 1000 and the measured size is
            // divided back down. For example, a 12-unit font in a 100x50 area is queried at 12000
            // in 100000x50000, and a result of 5300x1200 is returned as 5.3x1.2.
            int scale = 1000;
            TextFont scaledFont = new TextFont(font.GetFamily(), font.GetSize() * scale);
            FloatPoint scaledArea = new FloatPoint(layoutArea.GetX() * scale, layoutArea.GetY() * scale);
            FloatPoint size = bridge.Query(text, scaledFont, scaledArea, state);
            return new FloatPoint(size.GetX() / scale, size.GetY() / scale);
        }

        return bridge.Query(text, font, layoutArea, state);
    }
}
