/*
 * Base for an attribute store that reads values from theme-aware BorderSet6 parts and writes them
 * to every part a subclass exposes. GetItem reads from the root node first, falls back to
 * ResolveValue only for key 830, and otherwise returns null. GetProperty asks ResolveValue and
 * then ResolveFallback, which gives defaults for a few font, size, spacing and color keys and
 * leaves the rest to PropertyBag4. Theme and UsesDarkTheme come from the ChartContainer passed in.
 */
using System;
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Themes;

internal abstract class ThemedPropertyHost : IItemStore
{
    private readonly ChartContainer mStorage;

    protected abstract object ResolveValue(int key);

    protected abstract IEnumerable<BorderSet6> EnumerateParts();

    protected abstract IEnumerable<Paragraph3> EnumerateSpans();

    protected abstract void SetDirty(bool value);

    internal abstract BorderSet6 GetRootNode();

    internal ThemedPropertyHost(ChartContainer storage)
    {
        mStorage = storage;
    }

    public object GetItem(int key)
    {
        return GetItem(key, RevisionsView.Original);
    }

    public object GetItem(int key, RevisionsView viewType)
    {
        if (GetRootNode() != null && ThemedValueUtil.Contains(GetRootNode(), key))
            return ResolveThemedValue(key, GetRootNode());

        if (key == 830)
            return ResolveValue(key);

        return null;
    }

    public object GetProperty(int key)
    {
        object result = ResolveValue(key);
        if (result != null)
            return result;

        return ResolveFallback(key);
    }

    public void SetItem(int key, object value)
    {
        // Keys 360 and 370 are always writable. Any other key must be supported by
        // ThemedValueUtil, or this throws before the dirty flag or any part changes.
        if (IsReadOnlyKey(key))
            throw new InvalidOperationException(StringTable.GetString(1247266376));

        SetDirty(true);

        foreach (BorderSet6 part in EnumerateParts())
            ThemedValueUtil.SetValue(part, key, value, GetTheme());

        // After the parts are updated, each paragraph's properties are marked as changed.
        foreach (Paragraph3 paragraph in EnumerateSpans())
            paragraph.EnsureParagraphProps().SetChanged(true);
    }

    public void RemoveItem(int key)
    {
        foreach (BorderSet6 part in EnumerateParts())
            ThemedValueUtil.Remove(part, key);
    }

    public void ClearItems()
    {
        FinalizeParts();
    }

    protected virtual void FinalizeParts()
    {
        foreach (BorderSet6 part in EnumerateParts())
            part.Clear();
    }

    protected virtual object ResolveFallback(int key)
    {
        switch (key)
        {
            case 230:
                {
                    string s = GetTheme() != null ? ((ColorContext) GetTheme()).GetStringValue(PropertyId.FontName)
                                                  : null;
                    // Uses the theme's font name when a theme exists and returns one, otherwise a
                    // fixed fallback name.
                    return ThemeFontReference.FromName(s != null ? s : StringTable.GetString(1247146716));
                }

            case 190:
                // Hosts where UsesDarkTheme is true get 9 points and others 10. Key 220 likewise
                // gives 0 against 24.
                return UnitConverter4.FromPoints(UsesDarkTheme() ? 9 : 10);

            case 220:
                return UsesDarkTheme() ? 0 : 24;

            case 160:
                {
                    return GetDefaultColor();
                }
        }

        return PropertyBag4.GetDefault(key);
    }

    protected object ReadThemedValue(int key, BorderSet6 storage)
    {
        object item = ResolveThemedValue(key, storage);
        // A fill value (key 830 only) is replaced by its Copy, and the dirty flag is cleared
        // before that copy is written to the root node. Null and non-fill values are returned as
        // read.
        if (item != null && IsFillKey(key))
        {
            item = CopyFill(item);
            SetDirty(false);
            ThemedValueUtil.SetValue(GetRootNode(), key, item, GetTheme());
        }

        return item;
    }

    protected object ResolveThemedValue(int key, BorderSet6 storage)
    {
        Theme theme = GetTheme();
        // Without a document theme, the four theme-font keys still resolve against a default
        // Theme, while every other key is resolved with a null theme.
        if (theme == null && IsThemeFontKey(key))
            theme = Theme.CreateDefault();

        return ThemedValueUtil.GetValue(storage, key, theme, true);
    }

    private static bool IsThemeFontKey(int key)
    {
        switch (key)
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

    private static bool IsReadOnlyKey(int key)
    {
        if (key == 360 || key == 370)
            return false;

        return !ThemedValueUtil.IsSupported(key);
    }

    private static bool IsFillKey(int key)
    {
        if (key == 830)
            return true;

        return false;
    }

    private static object CopyFill(object item)
    {
        if (item is FillFormat2)
            return ((FillFormat2) item).Copy();

        return item;
    }

    private ColorValue GetDefaultColor()
    {
        // ColorValue.Empty unless UsesDarkTheme is true and a theme exists.
        if (!UsesDarkTheme() || GetTheme() == null)
            return ColorValue.Empty;

        AngleCalculator hslColor = new AngleCalculator(ColorValue.FromColor(GetTheme().Colors.Dark1));
        // Moves Dark1 toward white by keeping 65% of its distance to full lightness. For example,
        // lightness 0.2 becomes 1 - 0.8 * 0.65 = 0.48.
        hslColor.SetLightness(1d - (1d - hslColor.GetLightness()) * 0.65);
        return hslColor.ToColor();
    }

    protected ShapeTextContent GetStyleSource()
    {
        return mStorage.GetOrCreateFillFormat();
    }

    protected Theme GetTheme()
    {
        return mStorage.GetShape().Document.GetTheme();
    }

    protected bool UsesDarkTheme()
    {
        return mStorage.IsEmbeddedChart();
    }
}
