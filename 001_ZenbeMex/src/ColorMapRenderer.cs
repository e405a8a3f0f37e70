/// <summary>
/// Recolors a bitmap through a palette: the constructor takes a source bitmap from storage.euwe(),
/// and PopulateBitmap hands it with the target to efjc, then for every pixel index below bhul()
/// times bhum() reads four channels as alpha, red, green and blue, maps the color through the
/// palette's eoas and writes it back, calling pixels.ctcs() in finally once acquired.
/// </summary>
internal sealed class ColorMapRenderer : RenderOperation
{
    private readonly Bitmap _sourceBitmap;

    internal ColorMapRenderer(ImageSource storage, RenderContext image, BitmapConsumer locator) : base(image, locator)
    {
        _sourceBitmap = storage.euwe();
    }

    protected override void PopulateBitmap(Bitmap bitmap)
    {
        ColorPalette palette = GetSource().aerp();
        PixelAccessor pixels = null;
        _sourceBitmap.efjc(_sourceBitmap.efji(), bitmap, bitmap.efji());
        try
        {
            pixels = bitmap.efjp();
            int num = bitmap.bhul() * bitmap.bhum();
            for (int i = 0; i < num; i++)
            {
                System.Drawing.Color color = System.Drawing.Color.FromArgb(pixels.ctcs(i), pixels.ctct(i), pixels.ctcv(i), pixels.ctcu(i));
                System.Drawing.Color color2 = palette.eoas(color);
                pixels.ctcs(i, color2.A, color2.R, color2.G, color2.B);
            }
        }
        finally
        {
            pixels?.ctcs();
        }
    }
}
