/// <summary>
/// Tints layer pixels with a color, optionally keeping their original luminosity.
/// </summary>
[StringValue]
internal sealed partial class ColorizeFilter : PaletteImage
{
    /// <summary>
    /// Gets the tint color.
    /// </summary>
    public ZenviNor.Color GetColor()
    {
        return this.colorSettings.EntityColor();
    }

    /// <summary>
    /// Sets the tint color.
    /// </summary>
    public void SetColor(ZenviNor.Color color)
    {
        this.colorSettings.SetEntityColor(color);
    }

    /// <summary>
    /// Gets the tint strength in percent.
    /// </summary>
    public int GetStrength()
    {
        // Tint strength is kept in the settings' transparency field rather than in a field of its
        // own.
        return this.colorSettings.GetTransparency();
    }

    /// <summary>
    /// Sets the tint strength in percent (0 to 100).
    /// </summary>
    public void SetStrength(int strength)
    {
        // Values outside 0..100 throw before anything is stored, so the settings keep their old
        // strength.
        if (strength < 0 || strength > 100)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923671655));
        }

        this.colorSettings.SetTransparency(strength);
    }

    /// <summary>
    /// Gets a value indicating whether the original luminosity is kept.
    /// </summary>
    public bool GetPreserveLuminosity()
    {
        // The preserve-luminosity choice is kept in the settings' visibility flag.
        return this.colorSettings.IsVisible();
    }

    /// <summary>
    /// Sets a value indicating whether the original luminosity is kept.
    /// </summary>
    public void SetPreserveLuminosity(bool preserveLuminosity)
    {
        this.colorSettings.SetVisible(preserveLuminosity);
    }

    /// <summary>
    /// This stores the points, lays out the region, and then builds a tinted copy of the pixels. If
    /// preserve-luminosity is on, it moves each original pixel's luminance into that copy. Finally
    /// it blends the copy back into the same input array, which is returned with the unchanged
    /// rectangle.
    /// </summary>
    internal override Pair5<int[], ZenviNor.Rectangle> ProcessPixels(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point sourcePoint, ZenviNor.Point targetPoint)
    {
        this.SetSourceX(sourcePoint.X);
        this.SetSourceY(sourcePoint.Y);
        this.SetTargetX(targetPoint.X);
        this.SetTargetY(targetPoint.Y);
        this.Layout(rectangle, pixels);

        ZenviNor.Color color = this.GetColor();
        // -16777216 fills the top byte, so the tint is an opaque ARGB value with the color's R, G
        // and B in the lower three bytes.
        int tint = -16777216 | color.R << 16 | color.G << 8 | color.B;
        int[] tinted = new int[pixels.Length];
        // Opacity scaled to 0..1 times strength scaled to 0..1. For example, opacity 255 and
        // strength 50 give 0.5, so each channel ends halfway between the original and the tinted
        // value.
        double amount = this.GetOpacity() / 255d * (this.GetStrength() / 100d);

        for (int k = 0; k < pixels.Length; k++)
        {
            tinted[k] = Multiply(pixels[k], tint);
        }

        // Luminance is taken from the original pixel, not the tinted one. This way a tinted pixel
        // keeps its original brightness.
        if (this.GetPreserveLuminosity())
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                byte red, green, blue;
                SplitRgb(pixels[i], out red, out green, out blue);
                double luminance = GetLuminance(red, green, blue);
                tinted[i] = this.ApplyLuminosity(luminance, tinted[i]);
            }
        }

        for (int j = 0; j < pixels.Length; j++)
        {
            pixels[j] = Blend(pixels[j], tinted[j], amount);
        }

        return new Pair5<int[], ZenviNor.Rectangle>(pixels, rectangle);
    }

    private static double GetLuminance(byte red, byte green, byte blue)
    {
        // The 0.299, 0.587 and 0.114 weights sum to 1, so the result stays within 0..255.
        return 0.299 * red + 0.587 * green + 0.114 * blue;
    }

    private static double GetLuminance(int color)
    {
        byte red, green, blue;
        SplitRgb(color, out red, out green, out blue);
        return GetLuminance(red, green, blue);
    }

    /// <summary>
    /// Mixes each color channel linearly by amount and keeps the original alpha byte. For example,
    /// red 200 with tint red 100 at amount 0.5 gives (byte)(100 + 50) = 150.
    /// </summary>
    private static int Blend(int pixel, int tint, double amount)
    {
        byte alpha = (byte)(pixel >> 24);
        byte red = (byte)(pixel >> 16);
        byte green = (byte)(pixel >> 8);
        byte blue = (byte)pixel;
        byte tintRed = (byte)(tint >> 16);
        byte tintGreen = (byte)(tint >> 8);
        byte tintBlue = (byte)tint;
        byte newRed = (byte)(red * (1d - amount) + tintRed * amount);
        byte newGreen = (byte)(green * (1d - amount) + tintGreen * amount);
        byte newBlue = (byte)(blue * (1d - amount) + tintBlue * amount);
        return alpha << 24 | newRed << 16 | newGreen << 8 | newBlue;
    }

    /// <summary>
    /// Each channel is scaled by the tint channel over 255 with integer division. For example, 200
    /// * 128 / 255 = 100. A white tint leaves a pixel unchanged, and alpha is kept.
    /// </summary>
    private static int Multiply(int pixel, int tint)
    {
        byte alpha = (byte)(pixel >> 24);
        byte red = (byte)(pixel >> 16);
        byte green = (byte)(pixel >> 8);
        byte blue = (byte)pixel;
        byte tintRed = (byte)(tint >> 16);
        byte tintGreen = (byte)(tint >> 8);
        byte tintBlue = (byte)tint;
        byte newRed = (byte)(red * tintRed / 255);
        byte newGreen = (byte)(green * tintGreen / 255);
        byte newBlue = (byte)(blue * tintBlue / 255);
        return alpha << 24 | newRed << 16 | newGreen << 8 | newBlue;
    }

    private static void SplitRgb(int color, out byte red, out byte green, out byte blue)
    {
        red = (byte)(color >> 16);
        green = (byte)(color >> 8);
        blue = (byte)color;
    }

    /// <summary>
    /// Shifts all three channels by the same amount so their weighted sum matches the target
    /// luminance. Any luminance lost above 255 is then handed, in up to three passes, to channels
    /// still below 255. The result is clamped and returned opaque.
    /// </summary>
    private int ApplyLuminosity(double luminance, int color)
    {
        byte red, green, blue;
        SplitRgb(color, out red, out green, out blue);
        double[] channels = new double[] { red, green, blue };
        double current = this.luminanceWeights[0] * channels[0] + this.luminanceWeights[1] * channels[1] + this.luminanceWeights[2] * channels[2];
        channels[0] = channels[0] + (luminance - current);
        channels[1] = channels[1] + (luminance - current);
        channels[2] = channels[2] + (luminance - current);
        // This is the weighted luminance that clamping at 255 would cut off. It is the amount the
        // passes below try to place elsewhere.
        double overflow = System.Math.Max(0d, channels[0] - 255d) * this.luminanceWeights[0]
                          + System.Math.Max(0d, channels[1] - 255d) * this.luminanceWeights[1]
                          + System.Math.Max(0d, channels[2] - 255d) * this.luminanceWeights[2];

        for (int pass = 0; pass < 3; pass++)
        {
            // An overflow of one unit or less is accepted, so the passes stop early.
            if (overflow <= 1d)
            {
                break;
            }

            double openChannels = 3d;
            foreach (double channel in channels)
            {
                if (channel >= 255d)
                {
                    openChannels--;
                }
            }

            // The overflow is split evenly over the channels still below 255. Dividing by the
            // channel's weight converts a luminance share into channel units.
            double share = overflow / openChannels;
            for (int index = 0; index < channels.Length; index++)
            {
                if (channels[index] < 255d)
                {
                    double added = share / this.luminanceWeights[index];
                    channels[index] += added;
                    double excess = System.Math.Max(0d, channels[index] - 255d);
                    // Only the part that fitted under 255 counts against the overflow. Any new
                    // excess carries into the next pass.
                    overflow -= (added - excess) * this.luminanceWeights[index];
                }
            }
        }

        // Convert.ToByte rounds to the nearest value, unlike the truncating casts used elsewhere
        // in this class.
        red = System.Convert.ToByte(System.Math.Min(255d, System.Math.Max(0d, channels[0])));
        green = System.Convert.ToByte(System.Math.Min(255d, System.Math.Max(0d, channels[1])));
        blue = System.Convert.ToByte(System.Math.Min(255d, System.Math.Max(0d, channels[2])));
        return -16777216 | red << 16 | green << 8 | blue;
    }

    /// <summary>
    /// Keeps the last ColoredObjectBase in the array, because the loop has no break. If none is
    /// found, the filter is disposed before the exception is thrown.
    /// </summary>
    private void FindColorSettings(ChunkDescriptor[] chunks)
    {
        foreach (ChunkDescriptor chunk in chunks)
        {
            if (chunk is ColoredObjectBase)
            {
                this.colorSettings = (ColoredObjectBase)chunk;
            }
        }

        if (this.colorSettings == null)
        {
            this.Dispose();
            throw new System.FormatException(ResourceStrings2.GetString(-923671732));
        }
    }
}
