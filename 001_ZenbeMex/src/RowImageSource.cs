/*
 * Builds a bitmap from rows of float color components. A bitmap of the source size at 96 dpi is
 * created and filled row by row through the settings' color map. It is resized when the target
 * size differs and then handed to the optional style applier.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

internal class RowImageSource : IParagraphProvider
{
    private readonly IStyleApplier styleApplier;

    private readonly ILayoutOptions settings;

    internal RowImageSource(ILayoutOptions d, IStyleApplier e)
    {
        this.settings = d;
        this.styleApplier = e;
    }

    protected ILayoutOptions GetSettings()
    {
        return this.settings;
    }

    public Bitmap2 Produce()
    {
        Bitmap2 c = this.CreateBitmap();
        this.FillPixels(c);
        // Resizes only when width or height differ, keeping pixel format and DPI.
        if (c.GetWidth() != this.GetSettings().GetTargetSize().Width || c.GetHeight() != this.GetSettings().GetTargetSize().Height) c = c.Resize(c.GetPixelFormat(), this.GetSettings().GetTargetSize(), c.GetDpiX(), c.GetDpiY());
        // styleApplier may be null, in which case the bitmap is returned as is.
        if (this.styleApplier != null) this.styleApplier.Apply(c);
        return c;
    }

    protected virtual void FillPixels(Bitmap2 d)
    {
        PixelBuffer buffer = null;
        try
        {
            buffer = d.LockPixels();
            int num = 0;

            // Reads exactly source-height rows; each row is placed by the Index in its pair, not
            // by num.
            while (num < this.GetSettings().GetSourceSize().Height)
            {
                Pair3<int, PooledArray<float>> row = this.GetSettings().ReadRow();
                // The pooled component array is disposed after each row, even if FillRow throws.
                using (PooledArray<float> components = row.Components)
                {
                    this.FillRow(buffer, row);
                }
                num++;
            }
        }
        finally
        {
            // Unlock runs even if reading fails, provided LockPixels succeeded.
            if (buffer != null) buffer.Unlock();
        }
    }

    private Bitmap2 CreateBitmap()
    {
        // Alpha decides between 32-bit ARGB and 32-bit RGB.
        return new Bitmap2(this.GetSettings().GetSourceSize().Width, this.GetSettings().GetSourceSize().Height, 96f, 96f, this.GetSettings().HasAlpha() ? PixelFormat.Format32bppArgb : PixelFormat.Format32bppRgb);
    }

    private void FillRow(PixelBuffer d, [MemberNames(new string[] { "Index", "Components" })] Pair3<int, PooledArray<float>> e)
    {
        SpanView<float> values = e.Components.Open().GetSpan();
        ColorMapBase colorMap = this.GetSettings().GetColorMap();
        byte componentCount = colorMap.ComponentCount;
        // Pixels are addressed linearly: row 2 of a 100-wide image starts at 200, so column 5 is
        // pixel 205.
        int rowOffset = e.Index * this.GetSettings().GetSourceSize().Width;

        for (int num = 0; num < this.GetSettings().GetSourceSize().Width; num++)
        {
            // Each pixel takes componentCount floats; with 3 components, pixel 4 reads values 12
            // to 14, which are remapped in place before conversion.
            SpanView<float> pixel = values.Slice(num * componentCount, componentCount);
            colorMap.RemapInPlace(pixel);
            Color color = colorMap.ToColor(pixel);
            d.SetPixel(num + rowOffset, color.A, color.R, color.G, color.B);
        }
    }
}
