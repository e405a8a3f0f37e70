using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>Raw data settings converter.</summary>
internal static class PixelConverterFactory
{
    /// <summary>Color converters.</summary>
    private static readonly Dictionary<long, List<PixelConverterFactory.ConverterRule>> converters;

    
    /// <summary>Converts raw data settings to raw data converter.</summary>
    /// <param name="settings">Source raw data settings.</param>
    /// <param name="width">Destnation raw data width.</param>
    /// <param name="height">Destnation raw data height.</param>
    /// <param name="src">The source raw data area.</param>
    /// <param name="settings2">Destination raw data settings.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>Color converter instance.</returns>
    public static PixelRowConverter3 CreateConverter(
      int width,
      int height,
      RawDataSettings settings,
      Rectangle src,
      RawDataSettings settings2,
      LoadOptions loadOptions)
    {
        // Strides round each row up to whole bytes with (bits + 7) / 8. For example, 10 pixels at
        // 4 bpp are 40 bits, and 47 / 8 gives 5 bytes. The source stride uses width, while the
        // destination stride uses src.Width. Without load options the license is null and the
        // flags are default.
        return PixelConverterFactory.CreateConverter(width, height, (width * settings.PixelDataFormat.BitsPerPixel + 7) / 8, settings.ColorPalette, settings.PixelDataFormat, src, settings2.ColorPalette, settings2.PixelDataFormat, (src.Width * settings2.PixelDataFormat.BitsPerPixel + 7) / 8, settings2.DitheringMethod, settings2.IndexedColorConverter, settings2.CustomColorConverter, settings2.FallbackIndex, loadOptions == null ? (object) null : loadOptions.VentureLicense, loadOptions == null ? default(ConversionFlags) : loadOptions.PluginLicenseState);
    }

    
    /// <summary>Converts raw data settings to raw data converter.</summary>
    /// <param name="width">Destnation raw data width.</param><param name="height">Destnation raw data height.</param><param name="stride">Destnation raw data stride.</param><param name="srcPalette">Source raw data palette.</param><param name="srcDataFormat">Source raw data pixel format.</param><param name="src">The source raw data area.</param><param name="dstPalette">Destination raw data palette.</param>
    /// <param name="dstDataFormat">Destination raw data pixel format.</param><param name="dstStride">Destination raw data stride.</param><param name="ditheringMethod">The dithering method.</param>
    /// <param name="indexedConverter">The indexed color format converter.</param>
    /// <param name="customConverter">The custom color format converter.</param><param name="fallbackIndex">The fallback index.</param><param name="venture">The venture license.</param><param name="pluginLicenseState">The plugin license state.</param><returns>Color converter instance.</returns>
    public static PixelRowConverter3 CreateConverter(
      int width,
      int height,
      int stride,
      IColorPalette srcPalette,
      PixelDataFormat srcDataFormat,
      Rectangle src,
      IColorPalette dstPalette,
      PixelDataFormat dstDataFormat,
      int dstStride,
      DitheringMethods ditheringMethod,
      IIndexedColorConverter indexedConverter,
      IColorConverter customConverter,
      int fallbackIndex,
      object venture,
      ConversionFlags pluginLicenseState)
    {
        int bitsPerPixel1 = srcDataFormat.BitsPerPixel;
        int bitsPerPixel2 = dstDataFormat.BitsPerPixel;
        PixelRowConverter3 dest = (PixelRowConverter3) null;
        // The order of selection matters. A custom converter wins first, then a plain copy when
        // formats and palettes agree, then the registered rules. Custom dithering without a
        // converter falls through to the registered rules.
        if (ditheringMethod == DitheringMethods.CustomConverter && customConverter != null)
            dest = (PixelRowConverter3) new bjo();
        else if (srcDataFormat.PixelFormat == dstDataFormat.PixelFormat && PixelConverterFactory.CanCopyPalette(srcPalette, dstPalette, ditheringMethod, bitsPerPixel1, bitsPerPixel2))
            dest = (PixelRowConverter3) new cds();
        else if (srcDataFormat.PixelFormat == PixelFormat.Bgr)
        {
            if (dstDataFormat.PixelFormat == PixelFormat.Bgr && PixelConverterFactory.CanCopyPalette(srcPalette, dstPalette, ditheringMethod, bitsPerPixel1, bitsPerPixel2))
                dest = (PixelRowConverter3) new cds();
            else if (ditheringMethod != DitheringMethods.CustomConverter && bitsPerPixel2 <= 8)
            {
                // An indexed destination of 8 bpp or less has 2^bpp entries, so the fallback index
                // must be below that. For example, 4 bpp allows 0..15 and 16 throws. This check
                // runs only for Bgr sources.
                int num = (int) Math.Pow(2.0, (double) bitsPerPixel2);
                if (fallbackIndex >= num)
                    throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312528782), StringDecoder.DecodeString(312528773) + dstDataFormat?.ToString() + StringDecoder.DecodeString(312528724));
            }
        }
        // When no shortcut applies, the registered rules for the format pair decide.
        if (dest == null)
            dest = PixelConverterFactory.FindConverter(srcDataFormat, dstDataFormat);
        // A pair with no matching rule throws NotImplementedException, so callers never receive
        // null.
        if (dest == null)
            throw new NotImplementedException(string.Format(StringDecoder.DecodeString(312528743), (object) srcDataFormat, (object) dstDataFormat));
        // Every path, including the shortcuts, gets the same full configuration before it is
        // returned.
        dest.Configure(width, height, stride, srcPalette, srcDataFormat, src, dstPalette, dstDataFormat, dstStride, ditheringMethod, indexedConverter, customConverter, fallbackIndex, venture, pluginLicenseState);
        return dest;
    }

    /// <summary>Determines if we can copy palette from source to destination.</summary>
    /// <param name="srcPalette">Source palette.</param><param name="dstPalette">Destination palette.</param><param name="ditheringMethod">The dithering method.</param><param name="srcBpp">Source raw data bits per pixel.</param><param name="dstBpp">Destination raw data bits per pixel.</param>
    /// <returns>TRUE if source palette identitacal to destination palette.</returns>
    /// <exception cref="T:System.ArgumentNullException">Thrown when any of argument is not set.</exception>
    private static bool CanCopyPalette(
      IColorPalette srcPalette,
      IColorPalette dstPalette,
      DitheringMethods ditheringMethod,
      int srcBpp,
      int dstBpp)
    {
        bool flag;
        // With palette conversion, any side of 8 bpp or less must have a palette, or
        // ArgumentNullException is thrown. Otherwise a copy needs equal bit depths and is never
        // chosen for a custom converter.
        if (ditheringMethod == DitheringMethods.PaletteConversion)
        {
            if (srcBpp <= 8 && srcPalette == null)
                throw new ArgumentNullException(StringDecoder.DecodeString(312528687), StringDecoder.DecodeString(312528674));
            if (dstBpp <= 8 && dstPalette == null)
                throw new ArgumentNullException(StringDecoder.DecodeString(312528619), StringDecoder.DecodeString(312528638));
            flag = PixelConverterFactory.IsPaletteIdentical(srcPalette, dstPalette, srcBpp, dstBpp);
        }
        else
            flag = srcBpp == dstBpp && ditheringMethod != DitheringMethods.CustomConverter;
        return flag;
    }

    /// <summary>Determines whether the specified source palette is identical dest palette.</summary>
    /// <param name="srcPalette">Source palette.</param><param name="dstPalette">Destination palette.</param><param name="srcBpp">Source raw data bits per pixel.</param><param name="dstBpp">Destination raw data bits per pixel.</param>
    /// <returns>TRUE if source palette identitacal to destination palette.</returns>
    private static bool IsPaletteIdentical(
      IColorPalette srcPalette,
      IColorPalette dstPalette,
      int srcBpp,
      int dstBpp)
    {
        // Different bit depths are never identical. Above 8 bpp the palettes are ignored and equal
        // depth is enough.
        bool flag = srcBpp == dstBpp;
        if (flag && srcBpp <= 8)
        {
            // The same palette instance needs no entry comparison.
            flag = srcPalette == dstPalette;
            if (!flag)
            {
                flag = true;
                int[] argb32Entries1 = srcPalette.Argb32Entries;
                int[] argb32Entries2 = dstPalette.Argb32Entries;
                // Only entries that pixel values can address are compared. At 4 bpp, at most the
                // first 16 entries count even if the palette is longer.
                int num1 = (int) Math.Pow(2.0, (double) srcBpp);
                int num2 = (int) Math.Pow(2.0, (double) dstBpp);
                int length1 = Math.Min(argb32Entries1.Length, num1);
                int length2 = Math.Min(argb32Entries2.Length, num2);
                // A destination with fewer usable entries than the source cannot keep every source
                // index.
                if (length2 < length1)
                    flag = false;
                else
                {
                    // Here length2 >= length1, so count always equals length1.
                    int count = Math.Min(length1, length2);
                    // Each source entry must come back with the same index from the destination's
                    // nearest-color lookup. One mismatch means pixels would need reindexing, so a
                    // plain copy is refused.
                    CachedColorPalette nodeQTRgba = new CachedColorPalette(dstPalette, 262144, false);
                    for (int i = 0; i < count; ++i)
                    {
                        int colorRGBA = argb32Entries1[i];
                        if (nodeQTRgba.GetNearestColorIndex(colorRGBA) != i)
                        {
                            flag = false;
                            break;
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>Gets the raw data converters for given pixel formats.</summary>
    /// <param name="srcFormat">Source raw data format.</param><param name="dstFormat">Destination raw data format.</param>
    /// <returns>Raw data converters list.</returns>
    private static List<PixelConverterFactory.ConverterRule> GetConverterRules(
      PixelFormat srcFormat,
      PixelFormat dstFormat)
    {
        // The source format fills the high 32 bits and the destination the low 32, so each ordered
        // pair has its own list. For example, values 2 and 5 give 0x0000000200000005.
        long key = (long) (int) srcFormat << 32 | (long) (int) dstFormat;
        List<PixelConverterFactory.ConverterRule> ruleList;
        if (PixelConverterFactory.converters.ContainsKey(key))
        {
            ruleList = PixelConverterFactory.converters[key];
        }
        else
        {
            // The first access for a pair creates and stores an empty list, so registering for a
            // new pair never fails.
            ruleList = new List<PixelConverterFactory.ConverterRule>();
            PixelConverterFactory.converters[key] = ruleList;
        }
        return ruleList;
    }

    /// <summary>Registers the pixel format raw data converter.</summary>
    /// <param name="srcFormat">Source pixel format.</param>
    /// <param name="dstFormat">Destination pixel format.</param>
    /// <typeparam name="T">The raw data converter type.</typeparam>
    private static void RegisterConverter<T>(PixelFormat srcFormat, PixelFormat dstFormat) where T : PixelRowConverter3, new()
    {
        // Matches any destination of this pixel format, whatever its bit depth.
        PixelConverterFactory.GetConverterRules(srcFormat, dstFormat).Add((PixelConverterFactory.ConverterRule) new PixelConverterFactory.ExactPixelFormatRule<T>(dstFormat));
    }

    /// <summary>Registers the raw data converter.</summary>
    /// <param name="srcFormat">Source pixel format.</param>
    /// <param name="dstFormat">Destination pixel format.</param><param name="bpp">Destination raw data bits per pixel.</param>
    /// <typeparam name="T">The raw data converter type.</typeparam>
    private static void RegisterConverter<T>(PixelFormat srcFormat, PixelFormat dstFormat, int bpp) where T : PixelRowConverter3, new()
    {
        // Matches on destination bit depth only; the pixel formats are already fixed by the key.
        PixelConverterFactory.GetConverterRules(srcFormat, dstFormat).Add((PixelConverterFactory.ConverterRule) new PixelConverterFactory.BitsPerPixelRule<T>(bpp));
    }

    /// <summary>Registers the raw data converter.</summary>
    /// <param name="srcFormat">Source pixel format.</param>
    /// <param name="pdf">Destination pixel data format.</param>
    /// <typeparam name="T">The raw data converter type.</typeparam>
    private static void RegisterConverter<T>(PixelFormat srcFormat, PixelDataFormat pdf) where T : PixelRowConverter3, new()
    {
        // Matches both the destination pixel format and its bit depth.
        PixelConverterFactory.GetConverterRules(srcFormat, pdf.PixelFormat).Add((PixelConverterFactory.ConverterRule) new PixelConverterFactory.ExactFormatRule<T>(pdf));
    }

    /// <summary>Registers the pixel format raw data converter.</summary>
    /// <param name="srcFormat">Source pixel format.</param>
    /// <param name="bits">Palette bits vector.</param><param name="pdf">Destination pixel data format descriptor.</param>
    /// <typeparam name="T">The raw data converter type.</typeparam>
    private static void RegisterConverter<T>(PixelFormat srcFormat, int[] bits, PixelDataFormat pdf) where T : PixelRowConverter3, new()
    {
        // Also requires the source channel layout to match. For example, bits {5, 6, 5} total 16
        // and need a 16 bpp source.
        PixelConverterFactory.GetConverterRules(srcFormat, pdf.PixelFormat).Add((PixelConverterFactory.ConverterRule) new PixelConverterFactory.ChannelBitsRule<T>(pdf, bits));
    }

    /// <summary>Converts raw data settings to raw data converter.</summary>
    /// <param name="srcDataFormat">Source raw data pixel format descriptor.</param>
    /// <param name="dstDataFormat">Destination raw data pixel format descriptor.</param>
    /// <returns>Color converter instance.</returns>
    private static PixelRowConverter3 FindConverter(PixelDataFormat srcDataFormat, PixelDataFormat dstDataFormat)
    {
        // This must use the same key layout as GetConverterRules, or registered rules are never
        // found.
        long key = (long) (int) srcDataFormat.PixelFormat << 32 | (long) (int) dstDataFormat.PixelFormat;
        PixelRowConverter3 dest = (PixelRowConverter3) null;
        // ContainsKey is used instead of GetConverterRules so that a lookup never adds an empty
        // list.
        if (PixelConverterFactory.converters.ContainsKey(key))
        {
            // The first matching rule wins, so registration order sets priority. A broad rule
            // added earlier hides more specific ones added after it.
            foreach (PixelConverterFactory.ConverterRule rule in PixelConverterFactory.converters[key])
            {
                if (rule.Matches(srcDataFormat, dstDataFormat))
                {
                    // Each call returns a new converter instance; instances are not shared between
                    // calls.
                    dest = rule.CreateConverter();
                    break;
                }
            }
        }
        return dest;
    }

    
    /// <summary>A pixel format descriptor raw data converter descriptor.</summary>
    private sealed class ExactFormatRule<T> : PixelConverterFactory.ConverterRule where T : PixelRowConverter3, new()
    {
        /// <summary>Destination pixel format descriptor.</summary>
        private readonly PixelDataFormat dstDataFormat;

        /// <summary>Initializes a new instance of the <see cref="T:PixelConverterFactory.ExactFormatRule`1" /> class.</summary><param name="dstDataFormat">The destination pixel format.</param>
        public ExactFormatRule(PixelDataFormat dstDataFormat) => this.dstDataFormat = dstDataFormat;

        /// <summary>Determines whether the specified pixel format descriptor pair is equals to this instance.</summary>
        /// <param name="srcFormat">Source pixel format descriptor.</param><param name="dstFormat">Destination pixel format descriptor.</param>
        /// <returns>TRUE if pixel format descriptor pair is equals to this instance.</returns>
        public override bool Matches(
          PixelDataFormat srcFormat,
          PixelDataFormat dstFormat)
        {
            return dstFormat.PixelFormat == this.dstDataFormat.PixelFormat && dstFormat.BitsPerPixel == this.dstDataFormat.BitsPerPixel;
        }

        /// <summary>Creates this instance.</summary>
        /// <returns>Raw data converter instance.</returns>
        public override PixelRowConverter3 CreateConverter() => (PixelRowConverter3) new T();
    }

    /// <summary>Pixel format raw data converter descriptor.</summary>
    private sealed class ExactPixelFormatRule<T> : PixelConverterFactory.ConverterRule where T : PixelRowConverter3, new()
    {
        /// <summary>Destination pixel format.</summary>
        private readonly PixelFormat dstFormat;

        /// <summary>Initializes a new instance of the <see cref="T:PixelConverterFactory.ExactPixelFormatRule`1" /> class.</summary><param name="dstFormat">The destination pixel format.</param>
        public ExactPixelFormatRule(PixelFormat dstFormat) => this.dstFormat = dstFormat;

        /// <summary>Determines whether the specified pixel format descriptor pair is equals to this instance.</summary>
        /// <param name="srcFormat">Source pixel format descriptor.</param><param name="dstFormat">Destination pixel format descriptor.</param>
        /// <returns>TRUE if pixel format descriptor pair is equals to this instance.</returns>
        public override bool Matches(
          PixelDataFormat srcFormat,
          PixelDataFormat dstFormat)
        {
            return dstFormat.PixelFormat == this.dstFormat;
        }

        /// <summary>Creates this instance.</summary>
        /// <returns>Raw data converter instance.</returns>
        public override PixelRowConverter3 CreateConverter() => (PixelRowConverter3) new T();
    }

    /// <summary>Pixel format raw data converter descriptor.</summary>
    private sealed class BitsPerPixelRule<T> : PixelConverterFactory.ConverterRule where T : PixelRowConverter3, new()
    {
        /// <summary>Raw data bits per pixel.</summary>
        private readonly int bitsPerPixel;

        /// <summary>Initializes a new instance of the <see cref="T:PixelConverterFactory.BitsPerPixelRule`1" /> class.</summary><param name="bpp">The destination raw data  bits per pixel.</param>
        public BitsPerPixelRule(int bpp) => this.bitsPerPixel = bpp;

        /// <summary>Determines whether the specified pixel format descriptor pair is equals to this instance.</summary>
        /// <param name="srcFormat">Source pixel format descriptor.</param><param name="dstFormat">Destination pixel format descriptor.</param>
        /// <returns>TRUE if pixel format descriptor pair is equals to this instance.</returns>
        public override bool Matches(
          PixelDataFormat srcFormat,
          PixelDataFormat dstFormat)
        {
            return dstFormat.BitsPerPixel == this.bitsPerPixel;
        }

        /// <summary>Creates this instance.</summary>
        /// <returns>Raw data converter instance.</returns>
        public override PixelRowConverter3 CreateConverter() => (PixelRowConverter3) new T();
    }

    /// <summary>Pixel format channel raw data converter descriptor.</summary>
    private sealed class ChannelBitsRule<T> : PixelConverterFactory.ConverterRule where T : PixelRowConverter3, new()
    {
        /// <summary>Destination pixel format descriptor.</summary>
        private readonly PixelDataFormat dstDataFormat;
        /// <summary>Palette bits vector.</summary>
        private readonly int[] channelBits;
        /// <summary>Total bits per pixel.</summary>
        private readonly int totalBits;

        /// <summary>Initializes a new instance of the <see cref="T:PixelConverterFactory.ChannelBitsRule`1" /> class.</summary><param name="dstDataFormat">The destination pixel format.</param><param name="bits">The palette bits.</param>
        public ChannelBitsRule(PixelDataFormat dstDataFormat, int[] bits)
        {
            this.dstDataFormat = dstDataFormat;
            this.channelBits = bits;
            // totalBits is the sum of the channel bits, e.g. {8, 8, 8} gives 24.
            foreach (int num in bits)
                this.totalBits += num;
        }

        /// <summary>Determines whether the specified pixel format descriptor pair is equals to this instance.</summary>
        /// <param name="srcFormat">Source pixel format descriptor.</param><param name="dstFormat">Destination pixel format descriptor.</param>
        /// <returns>TRUE if pixel format descriptor pair is equals to this instance.</returns>
        public override bool Matches(
          PixelDataFormat srcFormat,
          PixelDataFormat dstFormat)
        {
            // The source pixel format is already fixed by the key, so only its total depth and
            // channel layout are checked here.
            return (dstFormat.PixelFormat == this.dstDataFormat.PixelFormat && dstFormat.BitsPerPixel == this.dstDataFormat.BitsPerPixel && this.totalBits == srcFormat.BitsPerPixel) && this.AreBitsEqual(srcFormat.ChannelBits);
        }

        /// <summary>Creates this instance.</summary>
        /// <returns>Raw data converter instance.</returns>
        public override PixelRowConverter3 CreateConverter() => (PixelRowConverter3) new T();

        /// <summary>Compares the palette bits.</summary>
        /// <param name="bits">The bits.</param>
        /// <returns>TRUE if equal.</returns>
        private bool AreBitsEqual(int[] bits)
        {
            // Channels are compared by position, so the same widths in a different order do not
            // match.
            if (bits.Length != this.channelBits.Length)
                return false;
            for (int index = 0; index < this.channelBits.Length; ++index)
            {
                if (bits[index] != this.channelBits[index])
                    return false;
            }
            return true;
        }
    }

    /// <summary>Raw data color converter.</summary>
    private abstract class ConverterRule
    {
        /// <summary>Determines whether the specified pixel format descriptor pair is equals to this instance.</summary>
        /// <param name="srcFormat">Source pixel format descriptor.</param><param name="dstFormat">Destination pixel format descriptor.</param>
        /// <returns>TRUE if pixel format descriptor pair is equals to this instance.</returns>
        public abstract bool Matches(
          PixelDataFormat srcFormat,
          PixelDataFormat dstFormat);

        /// <summary>Creates this instance.</summary>
        /// <returns>Raw data converter instance.</returns>
        public abstract PixelRowConverter3 CreateConverter();
    }
}
