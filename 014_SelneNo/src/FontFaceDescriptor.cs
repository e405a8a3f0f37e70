/*
 * Holds a font-face description: a family name, source entries, a style and metrics, read through
 * the IFontDescriptor getters. GetFeatures returns the same list object that was passed to
 * SetSources, so later changes to that list show through.
 */
using System.Collections.Generic;

using Aspose.Css.Model.Type;

internal sealed class FontFaceDescriptor : IFontDescriptor
{
    private string familyName;
    private IList<FontFaceEntry> sources;
    private FontStyle style;
    private CountHolder metrics;
    public FontFaceDescriptor()
    {
    }
    public string GetName()
    {
        return this.familyName;
    }
    public void SetFamilyName(string a)
    {
        this.familyName = a;
    }
    public IList<FontFaceEntry> GetFeatures()
    {
        return this.sources;
    }
    public void SetSources(IList<FontFaceEntry> a)
    {
        this.sources = a;
    }
    public FontStyle GetStyle()
    {
        return this.style;
    }
    public CountHolder GetMetrics()
    {
        return this.metrics;
    }
    private static ValueCodeBase NormalizeValue(ValueCodeBase a)
    {
        // Matching is by reference against shared CssValueSet instances, so an equal but separate
        // value object passes through unchanged. Four values collapse onto two targets: three onto
        // atzo, and audb onto atzr.
        if (object.ReferenceEquals(a, CssValues.CssValueSet.auaf))
        {
            return CssValues.CssValueSet.atzo;
        }
        if (object.ReferenceEquals(a, CssValues.CssValueSet.audb))
        {
            return CssValues.CssValueSet.atzr;
        }
        if (object.ReferenceEquals(a, CssValues.CssValueSet.auhk))
        {
            return CssValues.CssValueSet.atzo;
        }
        if (object.ReferenceEquals(a, CssValues.CssValueSet.auhl))
        {
            return CssValues.CssValueSet.atzo;
        }
        return a;
    }
}
