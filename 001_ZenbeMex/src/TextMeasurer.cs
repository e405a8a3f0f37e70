/*
 * Estimates a per-font measure that scales with font size, caching a factor per font name in
 * static dictionaries shared by all instances. A leading '@' is removed from the name first. Exact
 * requests use their own factor cache with scale 1. Other requests first check a fixed table keyed
 * by name and size, then use a preseeded factor table with scale 1.08. They then round the value
 * up through UnitConverter and add one unit at small sizes. A missing factor is computed once from
 * a font loaded through the document and reused for every later size.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using System.Drawing;

using System;
using System.Drawing.Text;

internal sealed class TextMeasurer
{
    private readonly Document document;
    /// <summary>
    /// Created on first use from CreateWidthFactors, and MeasureWithFactor adds each new name to
    /// it, so entries last as long as the process.
    /// </summary>
    private static IDictionary<string, double> widthFactors;
    /// <summary>
    /// Fixed results for given name and size pairs, created on first use and checked before any
    /// factor lookup.
    /// </summary>
    private static IDictionary<string, double> knownSizes;

    internal TextMeasurer(Document document)
    {
        this.document = document;
    }

    /// <summary>
    /// Starts empty and fills on demand. It is kept apart from widthFactors because exact factors
    /// use scale 1 instead of 1.08.
    /// </summary>
    private static IDictionary<string, double> exactWidthFactors = new Dictionary<string, double>();

    internal double MeasureRun(FontKey font, bool exact)
    {
        return this.MeasureText(font.GetName(), font.GetSize(), font.ToFontStyle(), exact);
    }

    internal double MeasureText(string fontName, double size, FontStyle style, bool exact)
    {
        // The name must be non-empty, because indexing an empty string throws.
        if (fontName[0] == '@')
        {
            fontName = fontName.Remove(0, 1);
        }

        if (exact)
        {
            return this.MeasureWithFactor(fontName, size, style, exactWidthFactors, 1);
        }

        // The size is rounded to one decimal, with ties to even, so 11.04 and 10.96 both map to
        // the key for 11.
        string key = string.Format(StringTable2.Lookup(-2076911707), fontName, System.Math.Round(size, 1));
        double result;
        if (GetKnownSizes().TryGetValue(key, out result))
        {
            return result;
        }

        result = this.MeasureWithFactor(fontName, size, style, GetWidthFactors(), 1.08);
        // Example: if dpqs turns the result into 13.2, the ceiling gives 14. At size 9, which is
        // 9.1 or below, it becomes 15 before dprd converts it back.
        var pt = (int)System.Math.Ceiling(UnitConverter.dpqs(result));
        if (size <= 9.1)
        {
            pt += 1;
        }

        return UnitConverter.dprd(pt);
    }

    private double MeasureWithFactor(string fontName, double size, FontStyle style, IDictionary<string, double> factors, double scale)
    {
        double widthFactor;
        // A cached factor is multiplied by the size directly: a factor of 1.275 at size 12 gives
        // 15.3, and the scale argument plays no part here.
        if (factors.TryGetValue(fontName, out widthFactor))
        {
            return size * widthFactor;
        }

        // On a miss the font is loaded at this size and its cfwj value is scaled. Example: cfwj 13
        // at size 10 with scale 1.08 gives 14.04. The factor 1.404 is stored so that later sizes
        // scale linearly from this one.
        FontBase font = this.document.fclc().ahau(fontName, (float)size, style);
        double result = scale * font.cfwj();
        // The dictionaries are static, so the factor from the first document's font is reused for
        // every later document with the same name.
        factors.Add(fontName, result / size);
        return result;
    }

    private static IDictionary<string, double> CreateWidthFactors()
    {
        // These factors are returned as size times factor without the 1.08 scale, so they are
        // final values and are not adjusted again.
        return new Dictionary<string, double>()
        {
            [StringTable2.Lookup(-2076913255)] = 1.275,
            [StringTable2.Lookup(-2076913269)] = 1.275,
            [StringTable2.Lookup(-2076683399)] = 1.275,
            [StringTable2.Lookup(-2076910145)] = 1.244,
            [StringTable2.Lookup(-2077219026)] = 1.416,
            [StringTable2.Lookup(-2076888577)] = 1.26,
            [StringTable2.Lookup(-2076683413)] = 1.605,
            [StringTable2.Lookup(-2076683365)] = 1.602,
            [StringTable2.Lookup(-2076913331)] = 1.253,
            [StringTable2.Lookup(-2076683379)] = 1.406,
            [StringTable2.Lookup(-2076888949)] = 1.146,
            [StringTable2.Lookup(-2076964956)] = 1.244,
            [StringTable2.Lookup(-2076683332)] = 1.245,
            [StringTable2.Lookup(-2076961204)] = 1.207,
            [StringTable2.Lookup(-2076683345)] = 1.224,
            [StringTable2.Lookup(-2076683303)] = 1.245,
            [StringTable2.Lookup(-2076913297)] = 1.2153,
            [StringTable2.Lookup(-2076683308)] = 1.455,
            [StringTable2.Lookup(-2076683267)] = 1.565,
            [StringTable2.Lookup(-2076683288)] = 1.334,
            [StringTable2.Lookup(-2076889016)] = 1.29,
            [StringTable2.Lookup(-2076936750)] = 7.708
        };
    }

    private static IDictionary<string, double> CreateKnownSizes()
    {
        // Keys must be built with the same format string as MeasureText's lookup key, or they
        // never match; sizes are whole numbers here.
        return new Dictionary<string, double>()
        {
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076888577), 11)] = 15,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076888577), 7)] = 10.5,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076910145), 11)] = 15,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2077219026), 11)] = 16.5,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2077219026), 10)] = 15,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076888949), 11)] = 13.5,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076888949), 7)] = 9.75,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076913255), 12)] = 15.75,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076913255), 11)] = 15,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076913331), 11)] = 15,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076961204), 11)] = 14.25,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076961204), 14)] = 18,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076683345), 11)] = 14.25,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076913297), 11)] = 14.25,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076913297), 7)] = 10.5,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076683267), 11)] = 18.75,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076683267), 10)] = 16.5,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076683267), 8)] = 14.25,
            [string.Format(StringTable2.Lookup(-2076911707), StringTable2.Lookup(-2076683399), 11)] = 15
        };
    }

    private static IDictionary<string, double> GetWidthFactors()
    {
        // The table is built on the first call and the same dictionary is returned afterwards,
        // including names MeasureWithFactor has added.
        return widthFactors ?? (widthFactors = CreateWidthFactors());
    }

    private static IDictionary<string, double> GetKnownSizes()
    {
        return knownSizes ?? (knownSizes = CreateKnownSizes());
    }
}
