/*
 * Render settings kept as key–value entries in the base class's extra-properties dictionary, with
 * one typed setter per key and whole-object copying and comparison through ISettings. A fixed set
 * of defaults is written on construction unless the caller opts out. Every setter goes through
 * SetValue with the same resource-string key that SetDefaults seeds, so a key changed in one place
 * has to change in the other.
 */
using System.Collections.Generic;

[StringValue]
internal sealed partial class RenderOptions3 : SettingsBase2, ISettings
{
    /// <summary>
    /// Hands the dictionary to the base class, then seeds the defaults.
    /// </summary>
    public RenderOptions3(Dictionary<string, object> properties) : base(properties)
    {
        SetDefaults();
    }

    /// <summary>
    /// Passing true leaves the extra properties without the default entries.
    /// </summary>
    public RenderOptions3(bool skipDefaults)
    {
        if (!skipDefaults)
        {
            SetDefaults();
        }
    }

    /// <summary>
    /// Writes 21 entries straight into the extra-properties dictionary rather than through
    /// SetValue. Each default has the same CLR type that the matching setter stores, for example
    /// int 0 for the count key and double 0 for the tolerance key, so a stored value keeps one type
    /// whether it came from here or from a setter.
    /// </summary>
    private void SetDefaults()
    {
        GetExtraProperties()[ResourceStrings2.GetString(-923781777)] = 0;
        GetExtraProperties()[ResourceStrings2.GetString(-923781765)] = 0d;
        GetExtraProperties()[ResourceStrings2.GetString(-923781803)] = 0d;
        GetExtraProperties()[ResourceStrings2.GetString(-923781853)] = 0d;
        GetExtraProperties()[ResourceStrings2.GetString(-923781837)] = 0d;
        GetExtraProperties()[ResourceStrings2.GetString(-923781887)] = 0d;
        GetExtraProperties()[ResourceStrings2.GetString(-923781872)] = true;
        GetExtraProperties()[ResourceStrings2.GetString(-923781396)] = 6;
        GetExtraProperties()[ResourceStrings2.GetString(-923781437)] = 2;
        GetExtraProperties()[ResourceStrings2.GetString(-923781421)] = 2;
        GetExtraProperties()[ResourceStrings2.GetString(-923781470)] = 8;
        GetExtraProperties()[ResourceStrings2.GetString(-923781447)] = 36d;
        // The three list defaults are new List<object> instances holding doubles, so no two
        // settings objects share a list.
        GetExtraProperties()[ResourceStrings2.GetString(-923781490)] = new List<object> { 0.8, 1d, 1.33 };
        GetExtraProperties()[ResourceStrings2.GetString(-923781476)] = new List<object> { 0d, 0d, 0d };
        GetExtraProperties()[ResourceStrings2.GetString(-923781528)] = new List<object> { 1d, 1d, 1d };
        GetExtraProperties()[ResourceStrings2.GetString(-923781563)] = 1.2;
        GetExtraProperties()[ResourceStrings2.GetString(-923781549)] = 0;
        GetExtraProperties()[ResourceStrings2.GetString(-923781599)] = false;
        GetExtraProperties()[ResourceStrings2.GetString(-923781581)] = false;
        GetExtraProperties()[ResourceStrings2.GetString(-923781630)] = 0;
        GetExtraProperties()[ResourceStrings2.GetString(-923781601)] = false;
    }

    /// <summary>
    /// Each typed setter writes one key through SetValue, and its argument type matches the default
    /// seeded for that key.
    /// </summary>
    public void SetCount(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781777), value);
    }

    public void SetTolerance(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781765), value);
    }

    public void SetOffset(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781803), value);
    }

    public void SetScale(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781853), value);
    }

    public void SetSpacing(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781837), value);
    }

    public void SetThreshold(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781887), value);
    }

    public void SetIsEnabled(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781872), value);
    }

    public void SetIndex(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781396), value);
    }

    public void SetPriority(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781437), value);
    }

    public void SetDepth(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781421), value);
    }

    public void SetRank(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781470), value);
    }

    public void SetWeight(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781447), value);
    }

    public void SetBias(double value)
    {
        SetValue(ResourceStrings2.GetString(-923781563), value);
    }

    /// <summary>
    /// The enum is stored as its int value, which matches the int 0 default for this key.
    /// </summary>
    public void SetStyle(ColorProfile2 value)
    {
        SetValue(ResourceStrings2.GetString(-923781549), (int)value);
    }

    public void SetIsVisible(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781599), value);
    }

    public void SetIsLocked(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781581), value);
    }

    public void SetLayer(int value)
    {
        SetValue(ResourceStrings2.GetString(-923781630), value);
    }

    public void SetIsHidden(bool value)
    {
        SetValue(ResourceStrings2.GetString(-923781601), value);
    }

    /// <summary>
    /// Copies every setting of another ISettings through its getters into this class's setters, one
    /// call each, including values, samples and multipliers; a null argument throws on the first
    /// call.
    /// </summary>
    public void CopyFrom(ISettings other)
    {
        SetStyle(other.GetStyle());
        SetIsEnabled(other.GetIsEnabled());
        SetBias(other.GetBias());
        SetIsLocked(other.GetIsLocked());
        SetRank(other.GetRank());
        SetIsHidden(other.GetIsHidden());
        SetTolerance(other.GetTolerance());
        SetValues(other.GetValues());
        SetIsVisible(other.GetIsVisible());
        SetIndex(other.GetIndex());
        SetSpacing(other.GetSpacing());
        SetThreshold(other.GetThreshold());
        SetOffset(other.GetOffset());
        SetScale(other.GetScale());
        SetLayer(other.GetLayer());
        SetCount(other.GetCount());
        SetPriority(other.GetPriority());
        SetDepth(other.GetDepth());
        SetSamples(other.GetSamples());
        SetWeight(other.GetWeight());
        SetMultipliers(other.GetMultipliers());
    }

    /// <summary>
    /// Equality is decided by EntityComparer.AreEqualUrs, not by reference identity.
    /// </summary>
    public bool IsSameAs(ISettings other)
    {
        return EntityComparer.AreEqualUrs(this, other);
    }
}
