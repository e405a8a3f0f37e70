/*
 * Holds a drawing style as keyed entries in the SettingsBase2 property store. Each setter converts
 * its argument (an enum to int, a ColorFlag to bool, a Color to a nested dictionary) and passes it
 * to SetValue under a key from ResourceStrings2. InitializeDefaults seeds nine of those keys with
 * starting values unless a constructor is told to skip it. The name is the one value kept in a
 * plain field instead of the store. Copying and comparison are handed to EntityComparer, which
 * works on the style through its ISized view.
 */
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class DrawingStyle2 : SettingsBase2, ISized, IDrawingStyle
{
    /// <summary>
    /// Kept only in this field, so it is not among the values SetValue stores.
    /// </summary>
    private string name;

    /// <summary>
    /// The dictionary goes to the base constructor first, and the defaults are then written through
    /// GetExtraProperties().
    /// </summary>
    public DrawingStyle2(Dictionary<string, object> properties) : base(properties)
    {
        InitializeDefaults();
    }

    /// <summary>
    /// When skipDefaults is true, none of the InitializeDefaults entries are written, so those keys
    /// stay absent until a setter stores them.
    /// </summary>
    public DrawingStyle2(bool skipDefaults)
    {
        if (skipDefaults)
        {
            return;
        }
        InitializeDefaults();
    }

    /// <summary>
    /// Writes straight into GetExtraProperties() instead of going through SetValue. The keys are
    /// the ones used by SetWidth, SetFill, SetLineType, SetWeight, SetIsFilled, SetVisible,
    /// SetIsClipped, SetLeft and SetTop. For example, width starts at 50.0, weight at 14, and left
    /// and top at 1.0.
    /// </summary>
    private void InitializeDefaults()
    {
        GetExtraProperties()[ResourceStrings2.GetString(-923781205)] = 50d;
        GetExtraProperties()[ResourceStrings2.GetString(-923781269)] = true;
        GetExtraProperties()[ResourceStrings2.GetString(-923781371)] = 0;
        GetExtraProperties()[ResourceStrings2.GetString(-923778993)] = 14;
        GetExtraProperties()[ResourceStrings2.GetString(-923776792)] = false;
        GetExtraProperties()[ResourceStrings2.GetString(-923781563)] = true;
        GetExtraProperties()[ResourceStrings2.GetString(-923774985)] = true;
        GetExtraProperties()[ResourceStrings2.GetString(-923775383)] = 1d;
        GetExtraProperties()[ResourceStrings2.GetString(-923775329)] = 1d;
    }

    public void SetWidth(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781205), value);
    }

    public void SetDpi(int value)
    {
        SetValue(ResourceStrings2.GetString(-923398754), value);
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public void SetVisible(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781563), value);
    }

    public void SetHeight(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781240), value);
    }

    public void SetColorIndex(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781222), value);
    }

    /// <summary>
    /// Stored as a bool: any nonzero ColorFlag becomes true and zero becomes false.
    /// </summary>
    public void SetFill(ColorFlag value)
    {
        SetValue(ResourceStrings2.GetString(-923781269), value != 0);
    }

    public void SetLineType(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781371), value);
    }

    /// <summary>
    /// The color is stored as the nested dictionary built by ToColorProperties, not as a Color
    /// value.
    /// </summary>
    public void SetForeColor(Color value)
    {
        SetValue(ResourceStrings2.GetString(-923781352), ToColorProperties(value));
    }

    public void SetBackColor(Color value)
    {
        SetValue(ResourceStrings2.GetString(-923778043), ToColorProperties(value));
    }

    public void SetWeight(int value)
    {
        SetValue(ResourceStrings2.GetString(-923778993), value);
    }

    public void SetIsFilled(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923776792), value);
    }

    public void SetIsDashed(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781255), value);
    }

    public void SetIsHidden(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781302), value);
    }

    public void SetIsLocked(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781287), value);
    }

    public void SetIsSelectable(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781335), value);
    }

    public void SetTransform(AlignmentMode2 value)
    {
        SetValue(ResourceStrings2.GetString(-923776809), (int)value);
    }

    public void SetRotation(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781188), value);
    }

    public void SetClipPath(CapsKind value)
    {
        SetValue(ResourceStrings2.GetString(-923781353), (int)value);
    }

    public void SetIsClipped(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923774985), value);
    }

    public void SetIsMirrored(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923778029), value);
    }

    public void SetIsTransparent(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923775080), value);
    }

    public void SetIsPrintable(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923777566), value);
    }

    public void SetLeft(double value)
    {
        SetValue(ResourceStrings2.GetString(-923775383), value);
    }

    public void SetTop(double value)
    {
        SetValue(ResourceStrings2.GetString(-923775329), value);
    }

    /// <summary>
    /// The cast to ISized throws InvalidCastException when other does not implement that interface.
    /// </summary>
    public void CopyFrom(IDrawingStyle other)
    {
        EntityComparer.CopyBoxValues(this, (ISized)other);
    }

    public bool IsEquivalentTo(IDrawingStyle other)
    {
        return EntityComparer.AreEqualBoxes(this, other);
    }

    /// <summary>
    /// Alias for SetDpi, so both write the same key.
    /// </summary>
    public void SetResolution(int value)
    {
        SetDpi(value);
    }

    /// <summary>
    /// Alias for SetWeight, so both write the same key.
    /// </summary>
    public void SetLineWeight(int value)
    {
        SetWeight(value);
    }

    /// <summary>
    /// Returns Color.Black when the color-space key is absent. Otherwise it expects an int under
    /// that key and a List&lt;object&gt; of components under the second key, because the casts
    /// throw on any other type. DictionaryPathAccessor then builds the Color from them.
    /// </summary>
    private static Color ReadColor(Dictionary<string, object> properties)
    {
        if (!properties.ContainsKey(ResourceStrings2.GetString(-923390619)))
        {
            return Color.Black;
        }
        int colorSpace = (int)properties[ResourceStrings2.GetString(-923390619)];
        List<object> components = (List<object>)properties[ResourceStrings2.GetString(-923354929)];
        return DictionaryPathAccessor.GetColor(colorSpace, components);
    }

    /// <summary>
    /// Stores four components in A, R, G, B order, each scaled from 0..255 to 0..1 (R = 128 gives
    /// about 0.502). It also stores the value 1 under the same color-space key that ReadColor
    /// tests.
    /// </summary>
    private static Dictionary<string, object> ToColorProperties(Color color)
    {
        Dictionary<string, object> result = new Dictionary<string, object>();
        List<object> components = new List<object>();
        components.Add(color.A / 255d);
        components.Add(color.R / 255d);
        components.Add(color.G / 255d);
        components.Add(color.B / 255d);
        result.Add(ResourceStrings2.GetString(-923390619), 1);
        result.Add(ResourceStrings2.GetString(-923354929), components);
        return result;
    }
}
