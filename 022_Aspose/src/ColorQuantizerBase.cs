/*
 * Maps 32-bit ARGB pixels onto a palette through a cache keyed by each distinct input color.
 * PopulateCache first gathers the distinct colors into the cache. Each cache entry is then
 * remapped to its nearest palette color by a squared-distance search. Finally, each pixel in the
 * array is overwritten in place with its cached value. The stored compare method picks the
 * distance formula, and only Euclidian is handled.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal abstract class ColorQuantizerBase
{
    /// <summary>
    /// Keyed by original pixel value, so a repeated color is searched against the palette only
    /// once.
    /// </summary>
    private Dictionary<int, CacheEntry> cache;
    private ColorQuantizationMethod quantizationMethod;
    private ColorCompareMethod compareMethod;
    public abstract IColorPalette BuildPalette(int[] nNonOptimizedColors, int nMaxColorsCount);
    public abstract IColorPalette BuildPalette(int nRawPixel);

    public ColorQuantizerBase()
    {
        this.cache = new Dictionary<int, CacheEntry>();
    }

    public Dictionary<int, CacheEntry> GetCacheEntries()
    {
        if (this.cache == null)
        {
            this.cache = new Dictionary<int, CacheEntry>();
        }
        return this.cache;
    }

    protected ColorQuantizationMethod GetQuantizationMethod()
    {
        return this.quantizationMethod;
    }

    protected void SetQuantizationMethod(ColorQuantizationMethod nValue)
    {
        this.quantizationMethod = nValue;
    }

    protected ColorCompareMethod GetCompareMethod()
    {
        return this.compareMethod;
    }

    protected void SetCompareMethod(ColorCompareMethod nValue)
    {
        this.compareMethod = nValue;
    }

    /// <summary>
    /// None yields null rather than a quantizer, so callers must check the result before use.
    /// </summary>
    public static ColorQuantizerBase CreateQuantizer(ColorQuantizationMethod nMethod)
    {
        ColorQuantizationMethod cqMethod = nMethod;
        switch (cqMethod)
        {
            case ColorQuantizationMethod.None:
                return null;
            case ColorQuantizationMethod.Popularity:
                return new PaletteQuantizer2();
            default:
                throw new ArgumentException(StringTable.DecodeString(2109691419));
        }
    }

    /// <summary>
    /// Requires a power-of-two count from 2 to 256: for 16, 16 &amp; 15 is 0 and it passes; for 12,
    /// 12 &amp; 11 is 8 and it fails.
    /// </summary>
    public static bool IsValidPalette(IColorPalette nPalette)
    {
        int count = nPalette.Entries.Length;
        return count >= 2 && count <= 256 && (count & (count - 1)) == 0;
    }

    public virtual void Quantize(int[] nNonConvertedPixels)
    {
        this.PopulateCache(nNonConvertedPixels, true);
    }

    public void RemapCache(IColorPalette nPalette)
    {
        if (this.cache != null)
        {
            foreach (KeyValuePair<int, CacheEntry> element in this.cache)
            {
                element.Value.xkk(this.FindNearestColor(element.Value.xkk(), nPalette));
            }
        }
    }

    /// <summary>
    /// Scans every palette entry and keeps the first one with the smallest distance, since ties do
    /// not replace it. An exact match returns at once. An empty palette returns the input
    /// unchanged.
    /// </summary>
    public int FindNearestColor(int nNonConvertedPixel, IColorPalette nPalette)
    {
        int rgbDistance;
        int minDistance = int.MaxValue;
        int newPixel = nNonConvertedPixel;
        foreach (int rgb32Color in nPalette.Argb32Entries)
        {
            rgbDistance = GetColorDistance(nNonConvertedPixel, rgb32Color, this.GetCompareMethod());
            if (rgbDistance == 0)
            {
                return nNonConvertedPixel;
            }
            if (rgbDistance < minDistance)
            {
                minDistance = rgbDistance;
                newPixel = rgb32Color;
            }
        }
        return newPixel;
    }

    /// <summary>
    /// Colors absent from the cache pass through unchanged.
    /// </summary>
    public int GetMappedColor(int nNonConvertedPixel)
    {
        if (this.cache.ContainsKey(nNonConvertedPixel))
        {
            return this.cache[nNonConvertedPixel].xkk();
        }
        return nNonConvertedPixel;
    }

    public int[] QuantizeWithPalette(int[] nNonConvertedPixels, IColorPalette nPalette, ColorCompareMethod nCompareMethod)
    {
        // With rewrite off, a non-empty cache is reused as is, so colors first seen in this array
        // stay unmapped.
        this.PopulateCache(nNonConvertedPixels, false);
        foreach (KeyValuePair<int, CacheEntry> element in this.cache)
        {
            element.Value.xkk(this.FindNearestColor(element.Value.xkk(), nPalette));
        }
        // Set only after the remap loop, so that loop used whatever compare method was stored
        // before this call.
        this.SetCompareMethod(nCompareMethod);
        for (int nPixels = 0; nPixels < nNonConvertedPixels.Length; nPixels++)
        {
            nNonConvertedPixels[nPixels] = this.GetMappedColor(nNonConvertedPixels[nPixels]);
        }
        return nNonConvertedPixels;
    }

    /// <summary>
    /// Does no palette search and relies on a cache already remapped, for example by RemapCache.
    /// </summary>
    public int[] ApplyPalette(int[] nNonConvertedPixels, IColorPalette nPalette, ColorCompareMethod nCompareMethod)
    {
        this.SetCompareMethod(nCompareMethod);
        for (int nPixels = 0; nPixels < nNonConvertedPixels.Length; nPixels++)
        {
            nNonConvertedPixels[nPixels] = this.GetMappedColor(nNonConvertedPixels[nPixels]);
        }
        return nNonConvertedPixels;
    }

    protected void PopulateCache(int[] nNonConvertedPixels, bool nRewrite)
    {
        // Each distinct color is added once, and existing entries are never replaced.
        if (this.cache.Count == 0 || nRewrite)
        {
            int i;
            for (i = 0; i < nNonConvertedPixels.Length; i++)
            {
                if (!this.cache.ContainsKey(nNonConvertedPixels[i]))
                {
                    this.cache.Add(nNonConvertedPixels[i], new CacheEntry(nNonConvertedPixels[i]));
                }
            }
        }
    }

    /// <summary>
    /// Sums squared channel differences, at most 4 × 255² = 260100, so it fits in an int. For
    /// example, 0xFF102030 against 0xFF102334 gives 3² + 4² = 25.
    /// </summary>
    private static int GetColorDistance(int nFirst, int nSecond, ColorCompareMethod nMethod)
    {
        if (nMethod == ColorCompareMethod.Euclidian)
        {
            int deltaA = (byte)(nFirst >> 24) - (byte)(nSecond >> 24);
            int deltaR = (byte)(nFirst >> 16) - (byte)(nSecond >> 16);
            int deltaG = (byte)(nFirst >> 8) - (byte)(nSecond >> 8);
            int deltaB = (byte)nFirst - (byte)nSecond;
            return deltaA * deltaA + deltaR * deltaR + deltaG * deltaG + deltaB * deltaB;
        }
        throw new NotSupportedException();
    }
}
