/// <summary>
/// Paints spans of a bitmap with a single color taken from a TextLayout3. The constructor
/// premultiplies that color once. Each write method finds the starting byte with ComputeIndex. It
/// then either blends the color over the existing pixels or, when the layout mode is Copy, writes
/// it directly with FillRgba. For partial coverage, a color is derived from the premultiplied one
/// by calling WithOffset with mask+1 before writing. Within a row, pixels are four bytes apart;
/// moving to the next row adds the stride.
/// </summary>
internal sealed class PaletteFillRenderer : SettingsBase
{
    private readonly Color3 color;

    private readonly Color3 premultipliedColor;

    private readonly bool overwrite;

    public PaletteFillRenderer(Bgra32Bitmap image, TextLayout3 layout)
        : base(image)
    {
        color = layout.GetColor();
        byte b = (byte)color.GetAlpha();
        // Multiplying by alpha+1 and shifting right by 8 stands in for dividing by 255. At alpha
        // 255, red 200 stays 200*256>>8 = 200; at alpha 128, it becomes 200*129>>8 = 100.
        int v = b + 1;
        byte v2 = (byte)((uint)((int)color.GetRed() * v) >> 8);
        byte v3 = (byte)((uint)((int)color.GetGreen() * v) >> 8);
        byte v4 = (byte)((uint)((int)color.GetBlue() * v) >> 8);
        Color3 premultiplied = new Color3(b, v2, v3, v4);
        premultiplied.SetIsEmpty(true);
        premultipliedColor = premultiplied;
        overwrite = layout.GetLayoutFlags() == ColorMode4.Copy;
    }

    public override void __ndfbe86356b5fa928ff5e9b26(int x, int y, int count)
    {
        int num = GetSettings().ComputeIndex(x, y);
        if (!overwrite)
        {
            global::PixelBlender2.BlendRgba(GetSettings().GetPixelData(), num, GetSettings().GetPixelData(), num, count, premultipliedColor.ToBytes());
        }
        else
        {
            global::PixelBlender2.FillRgba(GetSettings().GetPixelData(), num, count, premultipliedColor.ToBytes());
        }
    }

    public override void WriteIndexedRow(int x, int y, byte[] masks, short[] sizes)
    {
        // A fully transparent color changes no pixel, so the whole row is skipped.
        if (color.GetAlpha() != 0)
        {
            int num = GetSettings().ComputeIndex(x, y);
            int num2 = color.GetAlpha();
            int i = 0;
            while (true)
            {
                // A run length of zero or less ends the row. Masks and sizes are read at the same
                // index i.
                short num3 = sizes[i];
                if (num3 <= 0)
                {
                    break;
                }

                byte b = masks[i];
                if (b != 0)
                {
                    // The premultiplied bytes are copied unchanged only when the color alpha ANDed
                    // with the mask equals 255; for example, alpha 255 with mask 255 takes this
                    // path.
                    if ((num2 & b) == 255)
                    {
                        for (int j = 0; j < num3; j++)
                        {
                            global::System.Array.Copy(premultipliedColor.ToBytes(), 0, GetSettings().GetPixelData(), num + j * 4, 4);
                        }
                    }
                    else
                    {
                        // Other nonzero masks derive a color through WithOffset with mask+1, so
                        // mask 127 passes 128. That color is then blended or filled across the
                        // whole run.
                        Color3 scaled = premultipliedColor.WithOffset(b + 1);
                        if (!overwrite)
                        {
                            global::PixelBlender2.BlendRgba(GetSettings().GetPixelData(), num, GetSettings().GetPixelData(), num, num3, scaled.ToBytes());
                        }
                        else
                        {
                            global::PixelBlender2.FillRgba(GetSettings().GetPixelData(), num, num3, scaled.ToBytes());
                        }
                    }
                }

                // The pixel offset always moves past the run, at four bytes per pixel. The mask
                // index moves by the run length when GetEnabled is true and by one otherwise.
                num += num3 * 4;
                if (GetEnabled())
                {
                    i += num3;
                }
                else
                {
                    i++;
                }
            }
        }
    }

    public override void WriteSingle(int x, int y, int count, byte mask)
    {
        // Nothing is written for a zero mask or a fully transparent color.
        if (mask != 0 && color.GetAlpha() != 0)
        {
            int num = GetSettings().ComputeIndex(x, y);
            int num2 = GetSettings().GetStride();
            Color3 scaled = premultipliedColor;
            // A full mask of 255 keeps the premultiplied color unchanged.
            if (mask != byte.MaxValue)
            {
                scaled = scaled.WithOffset(mask + 1);
            }

            if (!overwrite)
            {
                // 255 minus the scaled alpha is computed once and passed to every BlendPixel call
                // in the column.
                byte b = (byte)(255 - (byte)scaled.GetAlpha());
                // Writes a vertical column of count pixels, each one stride below the previous
                // one.
                while (--count >= 0)
                {
                    global::PixelBlender2.BlendPixel(GetSettings().GetPixelData(), num, GetSettings().GetPixelData(), num, scaled.ToBytes(), b);
                    num += num2;
                }
            }
            else
            {
                scaled.ToBytes();
                while (--count >= 0)
                {
                    global::PixelBlender2.FillRgba(GetSettings().GetPixelData(), num, 1, scaled.ToBytes());
                    num += num2;
                }
            }
        }
    }

    /// <summary>
    /// Paints größe rows, each count pixels wide, starting at (x, y) and moving down one stride per
    /// row.
    /// </summary>
    public override void WriteRepeated(int x, int y, int count, int größe)
    {
        int num = GetSettings().ComputeIndex(x, y);
        if (!overwrite)
        {
            for (int i = 0; i < größe; i++)
            {
                global::PixelBlender2.BlendRgba(GetSettings().GetPixelData(), num, GetSettings().GetPixelData(), num, count, premultipliedColor.ToBytes());
                num += GetSettings().GetStride();
            }
        }
        else
        {
            for (int j = 0; j < größe; j++)
            {
                global::PixelBlender2.FillRgba(GetSettings().GetPixelData(), num, count, premultipliedColor.ToBytes());
                num += GetSettings().GetStride();
            }
        }
    }
}
