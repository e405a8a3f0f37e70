/*
 * Classifies colors by hue, saturation and brightness against thresholds from the ColorFilter
 * base. FindColorIndex puts one color into a bucket. CreateColorPredicate scans a pixel buffer for
 * the most frequent saturation, brightness and hue, and builds a test from those values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class ColorClassifier : ColorFilter
{
    /// <summary>
    /// Matches calls this directly, so it must be set before use; the parameterless constructor
    /// leaves it null.
    /// </summary>
    public Func<Color, bool> Predicate;

    public ColorClassifier()
    {
        Predicate = null;
    }

    public ColorClassifier(Func<Color, bool> predicate)
    {
        Predicate = predicate;
    }

    public override int GetPaletteIndex()
    {
        return GetTolerance() + 4;
    }

    public bool Matches(Color c)
    {
        return Predicate(c);
    }

    /// <summary>
    /// The checks run in order and the first hit wins: brightness below GetSaturation gives 0,
    /// brightness above GetBrightness gives 1, saturation below GetHue gives 2, and otherwise hue
    /// picks a bucket from 3 up.
    /// </summary>
    public override int FindColorIndex(Color color)
    {
        float hue = color.GetHue();
        float sat = color.GetSaturation();
        float bri = color.GetBrightness();
        if (bri < this.GetSaturation())
        {
            return 0;
        }
        if (bri > this.GetBrightness())
        {
            return 1;
        }
        if (sat < this.GetHue())
        {
            return 2;
        }
        // With tolerance 6 and hue 200, floor(200 * 6 / 360) + 3 = 6.
        return (int)Math.Floor(hue * this.GetTolerance() / 360f) + 3;
    }

    public override Func<Color, bool> CreateColorPredicate(byte[] rawdata, int width, int height, int depth)
    {
        int o;
        Dictionary<float, int> saturation = new Dictionary<float, int>();
        Dictionary<float, int> brightness = new Dictionary<float, int>();
        Dictionary<int, int> hue = new Dictionary<int, int>();
        int k = 0;
        int step = depth;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Each pixel is three bytes in blue, green, red order, and k is the byte offset
                // where the current row starts.
                o = x * 3 + 2 + k;
                int index2 = x * 3 + 1 + k;
                int index3 = x * 3 + k;
                Color color1 = Color.FromArgb(rawdata[o], rawdata[index2], rawdata[index3]);
                float currentSaturation = (float)Math.Round(color1.GetSaturation(), 2);
                int currentHue = (int)color1.GetHue();
                float currentBrightness = (float)Math.Round(color1.GetBrightness(), 2);
                if (saturation.ContainsKey(currentSaturation))
                {
                    saturation[currentSaturation] = saturation[currentSaturation] + 1;
                }
                else
                {
                    saturation.Add(currentSaturation, 1);
                }
                if (brightness.ContainsKey(currentBrightness))
                {
                    brightness[currentBrightness] = brightness[currentBrightness] + 1;
                }
                else
                {
                    brightness.Add(currentBrightness, 1);
                }
                if (hue.ContainsKey(currentHue))
                {
                    int o1 = currentHue;
                    hue[o1] = hue[o1] + 1;
                }
                else
                {
                    hue.Add(currentHue, 1);
                }
            }
            // Rows start depth bytes apart, so depth is the row stride and must be at least width
            // * 3.
            k = k + step;
        }
        // Takes the most frequent key, and on a tie the key inserted first, because the sort is
        // stable. An empty image makes First throw.
        float maxSaturation = saturation.OrderByDescending(pair => pair.Value).First().Key;
        float maxBrightness = brightness.OrderByDescending(pair => pair.Value).First().Key;
        int maxHue = hue.OrderByDescending(pair => pair.Value).First().Key;
        return color =>
        {
            if (maxBrightness < this.GetSaturation())
            {
                return this.IsGrayscale(color);
            }
            if (maxBrightness > this.GetBrightness())
            {
                return this.__nc7a2d4c1bb7ecac347bc1536(color);
            }
            if (maxSaturation < this.GetHue())
            {
                return this.IsOpaque(color);
            }

            // A hue within 5 degrees of maxHue gives false; for example, with maxHue 120, hue 123
            // gives false and hue 130 gives true.
            return (int)color.GetHue() > maxHue + 5 || (int)color.GetHue() < maxHue - 5;
        };

    }
}
