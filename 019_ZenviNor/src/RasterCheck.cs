/*
 * Self-test of a dithering pipeline's rendering that is skipped when either license source reports
 * Licensed. IsInvalidPattern requires exactly three stages with set format, dimensions and data
 * lengths. It then renders a 200 by 50 area into a pixel buffer and compares chosen pixels with
 * fixed values; any mismatch yields true. RenderPattern draws through a controller that is
 * registered in ContextRegistry only for the duration of the call.
 */
using System.Collections.Generic;
using ZenviNor;

internal static class RasterCheck
{
    private static bool enabled = true;

    internal static int GetBuildId() => 529331332;

    internal static bool IsInvalidPattern()
    {
        int[] array;
        bool result = false;
        // Licensed from either source returns false at once, and no checks run.
        if (XmlNameMapper.GetLicenseState() == CompressionType4.Licensed || ResourceLoader3.LoadPrimary() == MetaResult.Licensed)
        {
            return result;
        }

        DitheringPipeline pipeline = new DitheringPipeline();
        RasterSurface2[] surfaces = pipeline.GetStages();
        if (surfaces == null || surfaces.Length != 3)
        {
            result = true;
        }
        else
        {
            foreach (RasterSurface2 item in surfaces)
            {
                // Each stage needs format 255, non-null data and non-empty bounds, and must not
                // report ready. The first stage that fails stops the scan.
                if (item.GetFormat() != 255 || item.GetData() == null || item.GetBounds().IsEmpty || item.IsReady())
                {
                    result = true;
                    break;
                }
            }

            if (!result)
            {
                RasterSurface2 first = surfaces[0];
                // Dimensions and data length are checked stage by stage, and each later stage is
                // checked only if every earlier check passed.
                if (first.GetWidth() != 280 || first.GetHeight() != 70 || first.GetData().Length != 2450)
                {
                    result = true;
                }

                if (!result)
                {
                    RasterSurface2 second = surfaces[1];
                    if (second.GetWidth() != 232 || second.GetHeight() != 57 || second.GetData().Length != 1653)
                    {
                        result = true;
                    }

                    if (!result)
                    {
                        RasterSurface2 third = surfaces[2];
                        if (third.GetWidth() != 192 || third.GetHeight() != 45 || third.GetData().Length != 1080)
                        {
                            result = true;
                        }

                        if (!result)
                        {
                            array = new int[10000];
                            RectangleBounds obj = new RectangleBounds(new Rectangle(0, 0, 200, 50));
                            new ContextRegistry(pipeline).Draw(obj, obj.GetBounds(), array, null, null);
                            // The listed pixels must equal -1 or -16777216 exactly, and a single
                            // differing pixel marks the result invalid.
                            if (array[3879] != -1 || array[1446] != -1 || array[3411] != -1 || array[550] != -1 || array[1123] != -1 || array[1659] != -1 || array[5170] != -1 || array[3174] != -1 || array[8588] != -1 || array[7773] != -1 || array[8269] != -1 || array[8291] != -1 || array[4954] != -1 || array[8800] != -16777216 || array[6868] != -16777216 || array[7242] != -16777216 || array[1924] != -16777216 ||
                                array[4714] != -16777216)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    internal static bool IsSupported(CadRasterImage2 cache) => false;

    internal static void SetEnabled(bool value)
    {
        enabled = value;
    }

    internal static void RenderPattern(RasterCanvas controller, IList<int> pixels, Rectangle bounds)
    {
        if (IsSupported(controller))
        {
            ContextRegistry.Register(controller, controller);
            RectangleBounds obj = new RectangleBounds(bounds);
            // The draw area comes from GetBounds, which is based at the origin, so drawing starts
            // at 0,0 whatever the position of bounds.
            ContextRegistry.Find(controller).Draw(new RectangleBounds(bounds), obj.GetBounds(), pixels, controller.GetColorPalette(), null);
            ContextRegistry.Unregister(controller);
        }
    }

    /// <summary>
    /// Viewport adapter that reports a rectangle's width and height as both its size and its DPI,
    /// ignoring the rectangle's position.
    /// </summary>
    private sealed class RectangleBounds : IViewportMetrics
    {
        private Rectangle bounds;

        public Rectangle GetBounds() => new Rectangle(0, 0, bounds.Width, bounds.Height);

        public RectangleBounds(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        public int GetDpiY() => bounds.Height;

        public Size GetSize() => new Size(bounds.Width, bounds.Height);

        public int GetDpiX() => bounds.Width;
    }
}
