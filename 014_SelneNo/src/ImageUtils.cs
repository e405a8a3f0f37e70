/*
 * Routes image checks, settings and raster processing through Resources. Each method opens a
 * resource, passes a string key and its arguments in an object array to the shared invoker, and
 * casts the result back to the expected type. BoundsWrapper presents a rectangle's size as bounds
 * anchored at the origin.
 */
#nullable disable
using System.Collections.Generic;
using SelneNo;

internal static class ImageUtils
{
    internal static int GetIntSetting() => (int)Resources.GetInvoker().Invoke(Resources.OpenResource(), ">;\\5p1,CU(", null);
    internal static bool GetBoolSetting() => (bool)Resources.GetInvoker().Invoke(Resources.OpenResource(), "A2Q2$1,CTd", null);
    
    internal static bool CheckImage(Image image) => (bool)Resources.GetInvoker().Invoke(Resources.OpenResource(), "W&6Ch1,CTk", new object[1]
    {
      image
    });
    
    internal static void ProcessRaster(RasterImage image, int[] pixels, Rectangle rectangle, IColorPalette palette) => Resources.GetInvoker().InvokeVoid(Resources.OpenResource(), "BJhV(1,CTn", new object[4]
    {
      image,
      pixels,
      rectangle,
      palette
    });
    
    /// <summary>
    /// This overload takes the pixels as an IList plus a RegionCache, and it uses a different key
    /// from the array overload.
    /// </summary>
    internal static void ProcessRaster(
      RasterImage image,
      IList<int> pixels,
      Rectangle rectangle,
      IColorPalette palette,
      RegionCache cache)
    {
        Resources.GetInvoker().InvokeVoid(Resources.OpenResource(), "aYbn41,CTn", new object[5]
    {
      image,
      pixels,
      rectangle,
      palette,
      cache
    });
    }

    private sealed class BoundsWrapper : IObjectWithBounds
    {
        private Rectangle rectangle;
        public BoundsWrapper(Rectangle rectangle) => this.rectangle = rectangle;
        /// <summary>
        /// Bounds keeps the width and height but drops X and Y, e.g. (5, 7, 10, 20) becomes (0, 0,
        /// 10, 20).
        /// </summary>
        public Rectangle Bounds => new Rectangle(0, 0, this.rectangle.Width, this.rectangle.Height);
        public int Height => this.rectangle.Height;
        public Size Size => new Size(this.rectangle.Width, this.rectangle.Height);
        public int Width => this.rectangle.Width;
    }
}
