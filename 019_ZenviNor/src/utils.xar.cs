/*
 * Paints one solid colour into an ARGB integer raster. The constructor premultiplies the layout
 * colour once and chooses between overwriting pixels and blending over them. Each write method
 * then uses that cached value, finding pixels through the holder's index computation and stepping
 * by its GetDegree value. Partial coverage first scales the value through ColorMath.BlendPixel
 * with coverage + 1.
 */
using System;

internal sealed class SolidScanlineRenderer : EntityHolder
{
    private readonly Color3 color;

    private readonly int premultipliedArgb;

    private readonly bool overwrite;

    public SolidScanlineRenderer(PixelRaster raster, TextLayout3 layout)
        : base(raster)
    {
        color = layout.GetColor();
        byte alpha = color.GetAlpha();
        // Alpha + 1 keeps opaque colours exact: alpha 255 gives c × 256 >> 8 = c, while alpha 128
        // with red 200 gives 200 × 129 >> 8 = 100.
        uint num = (uint)(alpha + 1);
        byte red = (byte)(color.GetRed() * num >> 8);
        byte green = (byte)(color.GetGreen() * num >> 8);
        byte blue = (byte)(color.GetBlue() * num >> 8);
        Color3 premultiplied = new Color3(alpha, red, green, blue);
        premultiplied.SetIsEmpty(true);
        Color3 result = premultiplied;
        premultipliedArgb = result.ToArgb();
        // Overwrite is off for an enabled layout with no render hints, GetFont() equal to
        // ClipMode.Rectangle and padding below about 1; otherwise it holds when the layout flags
        // equal Copy.
        if (layout.GetIsEnabled() && layout.GetRenderHints() == null && layout.GetFont() == ClipMode.Rectangle && layout.GetPadding() < 1.0000001f)
        {
            overwrite = false;
        }
        else
        {
            overwrite = layout.GetLayoutFlags() == ColorMode4.Copy;
        }
    }

    public override void WriteSpan(int x, int y, int length)
    {
        int num = GetEntity().ComputeIndex(x, y);
        if (!overwrite)
        {
            PixelBlender2.BlendArgb(GetEntity().GetIndices(), num, GetEntity().GetIndices(), num, length, premultipliedArgb);
        }
        else
        {
            PixelBlender2.FillArgb(GetEntity().GetIndices(), num, length, premultipliedArgb);
        }
    }

    public override void WriteIndexedRow(int x, int y, byte[] coverage, short[] runs)
    {
        if (color.GetAlpha() != 0)
        {
            int num = GetEntity().ComputeIndex(x, y);
            int num2 = color.GetAlpha();
            int i = 0;
            // The runs are read until the first non-positive length, and the coverage value for
            // each run is taken at the same index i.
            while (runs[i] > 0)
            {
                int num3 = runs[i];
                if (coverage[i] != 0)
                {
                    int num4 = premultipliedArgb;
                    // (alpha & coverage) == 255 only when both are 255, so a run that is fully
                    // opaque and fully covered is stored directly, without blending.
                    if ((num2 & coverage[i]) == 255)
                    {
                        for (int j = 0; j < num3; j++)
                        {
                            GetEntity().GetIndices()[num + j] = num4;
                        }
                    }
                    else
                    {
                        int num5 = (int)ColorMath.BlendPixel((uint)premultipliedArgb, (uint)(coverage[i] + 1));
                        if (!overwrite)
                        {
                            PixelBlender2.BlendArgb(GetEntity().GetIndices(), num, GetEntity().GetIndices(), num, num3, num5);
                        }
                        else
                        {
                            PixelBlender2.FillArgb(GetEntity().GetIndices(), num, num3, num5);
                        }
                    }
                }

                num += num3;
                // The index moves by the run length when GetEnabled() is true and by one
                // otherwise, which sets how coverage lines up with runs.
                i += (GetEnabled() ? num3 : 1);
            }
        }
    }

    public override void WriteSingle(int x, int y, int count, byte coverage)
    {
        if (coverage == 0 || color.GetAlpha() == 0)
        {
            return;
        }
        int num = GetEntity().ComputeIndex(x, y);
        int num2 = GetEntity().GetDegree();
        int num3 = premultipliedArgb;
        // Full coverage keeps the colour as it is; coverage 128 scales it through BlendPixel with
        // 129.
        if (coverage != byte.MaxValue)
        {
            num3 = (int)ColorMath.BlendPixel((uint)num3, (uint)(coverage + 1));
        }
        if (overwrite)
        {
            while (count-- > 0)
            {
                GetEntity().GetIndices()[num] = num3;
                // Uses the same step that WriteRepeated takes between rows, so the count pixels
                // run down a column.
                num += num2;
            }

            return;
        }
        // The weight is 255 minus the source alpha: each destination pixel is scaled by it through
        // BlendPixel and the source is added, so with source alpha 64 the destination is weighted
        // by 191.
        uint num4 = (uint)(255 - (int)((uint)num3 >> 24));
        while (count-- > 0)
        {
            GetEntity().GetIndices()[num] = num3 + (int)ColorMath.BlendPixel((uint)GetEntity().GetIndices()[num], num4);
            num += num2;
        }
    }

    public override void WriteRepeated(int x, int y, int length, int rows)
    {
        int num = GetEntity().ComputeIndex(x, y);
        int num2 = GetEntity().GetDegree();
        if (!overwrite)
        {
            for (int i = 0; i < rows; i++)
            {
                PixelBlender2.BlendArgb(GetEntity().GetIndices(), num, GetEntity().GetIndices(), num, length, premultipliedArgb);
                num += num2;
            }
        }
        else
        {
            for (int j = 0; j < rows; j++)
            {
                PixelBlender2.FillArgb(GetEntity().GetIndices(), num, length, premultipliedArgb);
                num += num2;
            }
        }
    }

    public override void ReadRows(ClipSource source, ref IntRect bounds)
    {
        if (color.GetAlpha() != 0)
        {
            // The bounds are clamped to the raster and returned to the caller through ref; nothing
            // is drawn when clamping leaves them empty.
            bounds.Left = Math.Max(bounds.Left, 0);
            bounds.Top = Math.Max(bounds.Top, 0);
            bounds.Right = Math.Min(bounds.Right, GetEntity().GetWidth());
            bounds.Bottom = Math.Min(bounds.Bottom, GetEntity().GetHeight());
            if (!bounds.IsEmpty())
            {
                if (!overwrite)
                {
                    ImageRowCodec2.BlendTile(GetEntity(), source, bounds, color);
                }
                else
                {
                    ImageRowCodec2.FillTile(GetEntity(), source, bounds, color);
                }
            }
        }
    }
}
