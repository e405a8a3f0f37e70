/*
 * Applies a brightness and contrast adjustment to a block of 32-bit ARGB pixels. The settings live
 * in one of two resources found at construction: an optional ColorTable and a required
 * QuadShortRecord whose first two shorts hold brightness and contrast. UseLegacy picks the path. A
 * missing ColorTable, or one whose legacy flag is set, sends reads, writes and ApplyAdjustment
 * through the QuadShortRecord and the base-class adjust methods. Otherwise values come from the
 * ColorTable, and each pixel is remapped by the local brightness and contrast curves.
 */
using SelneNo;
using Newtonsoft.Json;
using System;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class AdjustedPalette : ImageSourceBase
{
    /// <summary>
    /// Optional; when no ColorTable is among the resources this stays null and every accessor falls
    /// back to the legacy record.
    /// </summary>
    [JsonProperty]
    private ColorTable cgedResource;

    /// <summary>
    /// Required; FindResources throws when no QuadShortRecord is found, so legacy accessors can
    /// rely on it being set.
    /// </summary>
    [JsonProperty]
    private QuadShortRecord britResource;

    /// <summary>
    /// Initializes a new instance of the <see cref="AdjustedPalette"/> class.
    /// </summary>
    internal AdjustedPalette(PsdHeader header, ResourceBase[] resources)
        : base(header, null, resources)
    {
        // SetResources runs before FindResources, so the base holds the resources even if the
        // lookup then disposes this instance and throws.
        SetResources(resources);
        FindResources(resources);
    }

    public int GetBrightness()
    {
        if (UseLegacy())
        {
            return britResource.GetFirstShort();
        }

        return cgedResource.GetBrightness();
    }

    public void SetBrightness(int value)
    {
        if (UseLegacy())
        {
            // Convert.ToInt16 throws OverflowException for values outside -32768..32767 instead of
            // truncating.
            britResource.SetFirstShort(Convert.ToInt16(value));
            return;
        }

        cgedResource.SetBrightness(value);
    }

    public int GetContrast()
    {
        if (UseLegacy())
        {
            return britResource.GetSecondShort();
        }

        return cgedResource.GetContrast();
    }

    public void SetContrast(int value)
    {
        if (UseLegacy())
        {
            // Same 16-bit range limit as SetBrightness applies to contrast on the legacy path.
            britResource.SetSecondShort(Convert.ToInt16(value));
            return;
        }

        cgedResource.SetContrast(value);
    }

    /// <summary>
    /// Legacy mode is forced when the ColorTable is absent; otherwise the ColorTable's own flag
    /// decides.
    /// </summary>
    private bool UseLegacy()
    {
        if (cgedResource == null)
        {
            return true;
        }

        return cgedResource.GetUseLegacy();
    }

    internal override Pair<int[], Rectangle> ApplyAdjustment(Rectangle rectangle, int[] pixels, Point topLeft, Point bottomRight)
    {
        // Bounds are set from the two corner points before the pixels are saved, so the saved
        // block and the legacy adjust calls use this region.
        SetRight(bottomRight.X);
        SetLeft(topLeft.X);
        SetTop(topLeft.Y);
        SetBottom(bottomRight.Y);
        SaveArgb32Pixels(rectangle, pixels);

        // The modern path rewrites the caller's array in place and rereads brightness and contrast
        // from the ColorTable for every pixel.
        if (!UseLegacy())
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = AdjustPixel(pixels[i], GetBrightness(), GetContrast());
            }
        }
        else
        {
            // The legacy path works on the saved copy through the base class, then returns a
            // freshly loaded array rather than the one passed in.
            AdjustBrightness(GetBrightness());
            AdjustContrast(GetContrast());
            pixels = LoadArgb32Pixels(rectangle);
        }

        return new Pair<int[], Rectangle>(pixels, rectangle);
    }

    /// <summary>
    /// Blends the channel toward an S-curve target by contrast/100. Contrast 0 leaves the value
    /// unchanged. For value 128 at contrast 100, steepness is 3.74, the sigmoid is 1.014/2.014 ≈
    /// 0.5035, the target is ≈ 128.4, and the result rounds to 128. Contrast above 100 gives a
    /// negative weight that extrapolates past the target, and the final clamp keeps it within
    /// 0..255.
    /// </summary>
    private static byte ApplyContrast(byte value, int contrast)
    {
        double normalized = (value - 128d) / 128d;
        double offset = 1.014;
        double steepness = 3.74 + Math.Pow((128d - value) / 128d, 2d) * 1.1;
        double sigmoid = offset / (offset + Math.Pow(2.45, -steepness * normalized));
        double weight = (100d - contrast) / 100d;
        double target = Math.Min(1d, Math.Max(0d, sigmoid)) * 255d;
        double result = weight * value + (1d - weight) * target;
        return Convert.ToByte(Math.Min(255d, Math.Max(0d, result)));
    }

    /// <summary>
    /// Non-negative brightness brightens and negative brightness darkens. Both helpers already
    /// clamp to 0..255, so Convert.ToByte only rounds.
    /// </summary>
    private static byte ApplyBrightness(byte value, int brightness)
    {
        double result;
        if (brightness >= 0)
        {
            result = BrightenChannel(value, brightness);
        }
        else
        {
            result = DarkenChannel(value, brightness);
        }

        return Convert.ToByte(result);
    }

    /// <summary>
    /// Channels up to 60 blend toward 1.88 times their value, so 50 at brightness 100 becomes 94.
    /// Brighter channels blend toward a quadratic curve, so 128 at brightness 100 maps to
    /// 0.6089·128+128 ≈ 205.9.
    /// </summary>
    private static double BrightenChannel(byte value, int brightness)
    {
        double result = 0d;
        if (value <= 60)
        {
            double weight = brightness / 100d;
            double blended = weight * (value * 1.88) + (1d - weight) * value;
            result = Math.Min(255d, Math.Max(0d, blended));
        }
        else
        {
            double normalized = (value - 128d) / 128d;
            double curve = -0.6387 * normalized * normalized + 1.0298 * normalized + 0.6089;
            double weight = brightness / 100d;
            double blended = weight * (curve * 128d + 128d) + (1d - weight) * value;
            result = Math.Min(255d, Math.Max(0d, blended));
        }

        return result;
    }

    /// <summary>
    /// The weight of the original value is floored at -0.4, which bounds the blend when brightness
    /// is below -140. At brightness -100, value 100 becomes 53.495 → 53. Value 255 follows the
    /// curve 2.3441n²−1.6232n+0.0895 with n≈0.992 and gives ≈228.7.
    /// </summary>
    private static double DarkenChannel(byte value, int brightness)
    {
        double result = 0d;
        double weight = Math.Abs(brightness / 100d);
        if (value <= 180)
        {
            double blended = weight * (value * 0.53495) + Math.Max(-0.4, 1d - weight) * value;
            result = Math.Min(255d, Math.Max(0d, blended));
        }
        else
        {
            double normalized = (value - 128d) / 128d;
            double curve = 2.3441 * normalized * normalized - 1.6232 * normalized + 0.0895;
            double blended = weight * (curve * 128d + 128d) + Math.Max(-0.4, 1d - weight) * value;
            result = Math.Min(255d, Math.Max(0d, blended));
        }

        return result;
    }

    /// <summary>
    /// Each RGB channel is brightened first and the contrast is then applied to the brightened
    /// value; the input alpha is discarded and the output is always opaque (255).
    /// </summary>
    private int AdjustPixel(int argb, int brightness, int contrast)
    {
        byte[] channels = new byte[3];
        ColorConverter.IntToRgb(argb, out channels[0], out channels[1], out channels[2]);
        for (int i = 0; i < 3; i++)
        {
            byte brightened = ApplyBrightness(channels[i], brightness);
            channels[i] = ApplyContrast(brightened, contrast);
        }

        return ColorConverter.PackArgb(channels[0], channels[1], channels[2], 255);
    }

    /// <summary>
    /// When several resources match a type, the last one in the array wins.
    /// </summary>
    private void FindResources(ResourceBase[] resources)
    {
        foreach (ResourceBase resource in resources)
        {
            if (resource is ColorTable)
            {
                cgedResource = (ColorTable)resource;
            }

            if (resource is QuadShortRecord)
            {
                britResource = (QuadShortRecord)resource;
            }
        }

        // Only the QuadShortRecord is mandatory; the instance is disposed before the exception so
        // a failed construction does not keep its resources.
        if (britResource == null)
        {
            Dispose();
            throw new ResourceException2(StringDecoder.DecodeString(312972031));
        }
    }
}
