/*
 * Renders rows supplied by a RenderContext into a bitmap sized by aerq. When that size differs
 * from aers, the bitmap is replaced with one of the aers size, and the result goes to the optional
 * consumer. PopulateBitmap pulls one row per output line from the context. Each row carries its
 * own index, so it is placed by that index rather than by loop order, and its lease is disposed
 * once written. WriteRow passes each pixel's components through the palette and stores the
 * resulting color.
 */
using System.Drawing.Imaging;

internal class RenderOperation : RenderBase
{
    private readonly BitmapConsumer consumer;

    private readonly RenderContext context;

    internal RenderOperation(RenderContext context, BitmapConsumer consumer)
    {
        this.context = context;
        this.consumer = consumer;
    }

    protected RenderContext GetSource()
    {
        return context;
    }

    public Bitmap Render()
    {
        Bitmap bitmap = CreateBitmap();
        PopulateBitmap(bitmap);
        if (bitmap.bhul() != GetSource().aers().Width || bitmap.bhum() != GetSource().aers().Height)
        {
            bitmap = bitmap.efjc(bitmap.efji(), GetSource().aers(), bitmap.bhun(), bitmap.bhuo());
        }
        consumer?.bdee(bitmap);
        return bitmap;
    }

    protected virtual void PopulateBitmap(Bitmap bitmap)
    {
        PixelAccessor pixels = null;
        try
        {
            // The accessor is released in the finally block even when reading or writing a row
            // throws.
            pixels = bitmap.efjp();
            for (int i = 0; i < GetSource().aerq().Height; i++)
            {
                PairValue<int, RowLease<float>> row = GetSource().aerx();
                using (row.dcpx)
                {
                    WriteRow(pixels, row);
                }
            }
        }
        finally
        {
            pixels?.ctcs();
        }
    }

    private Bitmap CreateBitmap()
    {
        return new Bitmap(GetSource().aerq().Width, GetSource().aerq().Height, 96f, 96f, GetSource().aeru() ? PixelFormat.Format32bppArgb : PixelFormat.Format32bppRgb);
    }

    private void WriteRow(PixelAccessor pixels, [CacheKey(new string[] { "Index", "Components" })] PairValue<int, RowLease<float>> row)
    {
        ComponentView<float> view = row.dcpx.avqj();
        ElementSpan<float> components = view.abrq();
        ColorPalette palette = GetSource().aerp();
        byte componentCount = palette.eoan;
        int rowIndex = row.dcpw;
        int width = GetSource().aerq().Width;
        // Pixels are addressed linearly. With width 100, pixel 5 of row 2 goes to index 205, and
        // with three components per pixel its source values start at slice offset 15.
        int offset = rowIndex * width;
        for (int i = 0; i < GetSource().aerq().Width; i++)
        {
            int start = i * componentCount;
            ElementSpan<float> pixel = components.Slice(start, componentCount);
            palette.eoav(pixel);
            System.Drawing.Color color = palette.eoat(pixel);
            pixels.ctcs(i + offset, color.A, color.R, color.G, color.B);
        }
    }
}
