/*
 * Thin wrappers that call the shared engine from ScriptResourceLoader, passing its resource
 * stream, a fixed key string and an argument array. nsu is used where a result is needed and the
 * result is cast to int or bool; nzs is used where no result is needed.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Psd.Layers.FillSettings;

internal static class RuntimeInvoker
{
    /// <summary>
    /// The cast unboxes the result, so a result of another type throws InvalidCastException and a
    /// null result throws NullReferenceException.
    /// </summary>
    internal static int InvokeInt() => (int)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "#K\"?q`5Ta:", (object[])null);

    internal static bool InvokeBool() => (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), ",Jq=8`5Ta9", (object[])null);

    internal static bool InvokeBoolWithImage(Image image) => (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "n%urZ`5Ta?", new object[1]
    {
        (object) image
    });

    /// <summary>
    /// The arguments are packed into the object array in parameter order.
    /// </summary>
    internal static void InvokeWriteRows(RasterImage image, int[] pixels, Rectangle area, IColorPalette palette)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", new object[4]
        {
        (object) image,
        (object) pixels,
        (object) area,
        (object) palette
        });
    }

    internal static void InvokeWriteRowsWithPalette(
      RasterImage image,
      System.Collections.Generic.IList<int> pixels,
      Rectangle area,
      IColorPalette palette,
      BoundsTileCache cache)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", new object[5]
        {
        (object) image,
        (object) pixels,
        (object) area,
        (object) palette,
        (object) cache
        });
    }

    private sealed class BoundsAdapter : IObjectWithBounds
    {
        private Rectangle bounds;

        public BoundsAdapter(Rectangle bounds) => this.bounds = bounds;

        /// <summary>
        /// Reports the wrapped size at origin (0,0), dropping the original location; Width, Height
        /// and Size come from the same rectangle.
        /// </summary>
        public Rectangle Bounds => new Rectangle(0, 0, this.bounds.Width, this.bounds.Height);

        public int Height => this.bounds.Height;

        public Size Size => new Size(this.bounds.Width, this.bounds.Height);

        public int Width => this.bounds.Width;
    }
}
