/*
 * Reads and writes numbered formatting properties through text-format entries supplied by
 * subclasses, resolving values against the theme of the document reached through the chart part
 * builder. Reads go through the root entry and StylePropertyMapper, and GetRaw falls back to
 * per-property defaults. Writes mark the store dirty, update every entry and flag each revision
 * entry's target as changed. Several defaults depend on whether light/dark theme colour swapping
 * is enabled.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Themes;

internal abstract class ContextBase6 : IPropertyStore
{
    internal ContextBase6(ChartPartBuilder d)
    {
        this.builder = d;
    }

    protected abstract object GetRawValue(int d);

    protected abstract IEnumerable<TextFormat> GetEntries();

    protected abstract IEnumerable<NodeReference2> GetRevisionEntries();

    protected abstract void SetDirty(bool d);

    internal abstract TextFormat GetRootEntry();

    public object GetValue(int d)
    {
        return this.GetValueForView(d, RevisionsView.Original);
    }

    /// <summary>
    /// A property the root entry holds is read through the theme. Failing that, only property 830
    /// falls back to the subclass's raw value, and every other id gives null.
    /// </summary>
    public object GetValueForView(int d, RevisionsView view)
    {
        if (this.GetRootEntry() != null && StylePropertyMapper.HasProperty(this.GetRootEntry(), d))
        {
            return this.GetThemedValue(d, this.GetRootEntry());
        }
        if (d == 830)
        {
            return this.GetRawValue(d);
        }
        return null;
    }

    /// <summary>
    /// A default is used only when the raw value is null.
    /// </summary>
    public object GetRaw(int d)
    {
        object result;
        if ((result = this.GetRawValue(d)) == null)
        {
            result = this.GetDefaultValue(d);
        }
        return result;
    }

    /// <summary>
    /// Only ids 360 and 370, or ids the mapper supports, can be written; any other id throws before
    /// anything is marked dirty. Every entry receives the value, and only then are the revision
    /// targets flagged.
    /// </summary>
    public void SetValue(int d, object e)
    {
        if (ContextBase6.IsReadOnlyProperty(d))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076777624));
        }
        this.SetDirty(true);
        foreach (TextFormat textFormat in this.GetEntries())
        {
            StylePropertyMapper.WritePropertyValue(textFormat, d, e, this.GetTheme());
        }
        foreach (NodeReference2 nodeReference in this.GetRevisionEntries())
        {
            nodeReference.GetTarget().SetChanged(true);
        }
    }

    /// <summary>
    /// Unlike SetValue, this checks no id, does not mark the store dirty and flags no revision
    /// target.
    /// </summary>
    public void RemoveValue(int d)
    {
        foreach (TextFormat textFormat in this.GetEntries())
        {
            StylePropertyMapper.WriteDefaultValue(textFormat, d);
        }
    }

    public void ClearValues()
    {
        this.ResetEntries();
    }

    protected virtual void ResetEntries()
    {
        foreach (TextFormat textFormat in this.GetEntries())
        {
            textFormat.ClearProperties();
        }
    }

    /// <summary>
    /// Four ids have computed defaults. 160 is a shading colour from the theme. 190 is colour index
    /// 9 with swapping on and 10 with it off. 220 is 0 with swapping on and 24 with it off. 230 is
    /// the theme's minor Latin font name, or a fixed name when there is no theme or the theme
    /// resolves none. Every other id comes from FontProperties.
    /// </summary>
    protected virtual object GetDefaultValue(int d)
    {
        switch (d)
        {
            case 160:
                return this.GetAutoShadingColor();
            case 190:
                return UnitConverter.FromColorIndex(this.IsThemeEnabled() ? 9 : 10);
            case 220:
                return this.IsThemeEnabled() ? 0 : 24;
            case 230:
            {
                string text = ((this.GetTheme() != null) ? ((IThemeResolver)this.GetTheme()).ResolveName(FontSlot2.MinorLatin) : null) ?? StringTable2.Lookup(-2076913255);
                return FontInfo4.FromName(text);
            }
            default:
                return FontProperties.GetDefault(d);
        }
    }

    /// <summary>
    /// For the only id needing a copy, 830, a non-null FillStyle3 value is copied. The store is
    /// then marked not dirty, and that copy is both written back to the root entry and returned.
    /// </summary>
    protected object GetStoredValue(int d, TextFormat e)
    {
        object obj = this.GetThemedValue(d, e);
        if (obj != null && ContextBase6.RequiresCopy(d))
        {
            obj = ContextBase6.CopyIfFillStyle(obj);
            this.SetDirty(false);
            StylePropertyMapper.WritePropertyValue(this.GetRootEntry(), d, obj, this.GetTheme());
        }
        return obj;
    }

    /// <summary>
    /// Theme font ids read through a default theme when the document has none; other ids pass a
    /// null theme along.
    /// </summary>
    protected object GetThemedValue(int d, TextFormat styleData)
    {
        Theme theme = this.GetTheme();
        if (theme == null && ContextBase6.IsThemeFontProperty(d))
        {
            theme = Theme.CreateDefault();
        }
        return StylePropertyMapper.ReadPropertyValue(styleData, d, theme, true);
    }

    private static bool IsThemeFontProperty(int d)
    {
        switch (d)
        {
            case 230:
            case 235:
            case 240:
            case 270:
                return true;
            default:
                return false;
        }
    }

    private static bool IsReadOnlyProperty(int d)
    {
        return d != 360 && d != 370 && !StylePropertyMapper.IsSupportedProperty(d);
    }

    private static bool RequiresCopy(int d)
    {
        switch (d)
        {
            case 830:
                return true;
            default:
                return false;
        }
    }

    private static object CopyIfFillStyle(object d)
    {
        FillStyle3 fillStyle = d as FillStyle3;
        if (fillStyle != null)
        {
            return fillStyle.Copy();
        }
        return d;
    }

    /// <summary>
    /// Gives an empty colour unless swapping is on and a theme exists. Otherwise Dark1's luminance
    /// L becomes 1 - (1 - L) * 0.65, which moves it 35% of the way toward white: L = 0.2 gives 1 -
    /// 0.8 * 0.65 = 0.48.
    /// </summary>
    private ColorValue2 GetAutoShadingColor()
    {
        if (!this.IsThemeEnabled() || this.GetTheme() == null)
        {
            return ColorValue2.Empty;
        }
        DateTimeSplitter splitter = new DateTimeSplitter(ColorValue2.FromColor(this.GetTheme().Colors.Dark1));
        splitter.SetLuminance(1.0 - (1.0 - splitter.GetLuminance()) * 0.65);
        return splitter.ToColorValue();
    }

    protected ChartAxis3 GetLayoutInfo()
    {
        return this.builder.GetBaseStyleCollections();
    }

    protected Theme GetTheme()
    {
        return this.builder.GetFormattingContext().Document.GetTheme();
    }

    protected bool IsThemeEnabled()
    {
        return this.builder.UseLightDarkThemeColorSwapping();
    }

    /// <summary>
    /// Source of the theme, the swapping flag and the layout collections; it is set once in the
    /// constructor.
    /// </summary>
    private readonly ChartPartBuilder builder;
}
