/*
 * Stores metric values, a scale, a default fill and stroke, per-key overrides and a pair table of
 * kerning weights, while subclasses supply key ids and text measurement. The metric getters alias
 * each other: ascent returns the width value, descent and line gap return the height, and leading
 * and GetWidth return 0 unless overridden. The Scale methods divide a metric by the scale and
 * multiply by the requested size.
 */
using System.Collections.Generic;

internal abstract class RenderSettingsBase2 : IFontMetrics
{
    private bool enabled;

    private DoubleQuad defaultFill;

    private uint scale;

    private double width;

    private double height;

    private ExportSettings defaultStroke;

    /// <summary>
    /// Keyed by the key's hash code, so two keys with equal hashes share one override.
    /// </summary>
    internal Dictionary<int, ItemOverride> itemOverrides;

    internal PairTable pairTable;

    internal abstract int GetKeyId(EquatableKey key);

    public abstract double MeasureText(string text, double size);

    internal RenderSettingsBase2()
    {
        itemOverrides = new Dictionary<int, ItemOverride>();
        pairTable = new PairTable();
    }

    public virtual double GetWidthValue()
    {
        return this.width;
    }

    public virtual void SetWidth(double value)
    {
        this.width = value;
    }

    public virtual double GetDescent()
    {
        return this.height;
    }

    public virtual void SetHeight(double value)
    {
        this.height = value;
    }

    public virtual double GetLineGap()
    {
        return this.GetDescent();
    }

    public virtual void SetScaledHeight(double value)
    {
        this.SetHeight(value);
    }

    public virtual double GetAscent()
    {
        return this.GetWidthValue();
    }

    public virtual void SetScaledWidth(double value)
    {
        this.SetWidth(value);
    }

    public virtual double GetLeading()
    {
        return 0d;
    }

    /// <summary>
    /// Returns the leading, not the stored width; GetWidthValue returns that.
    /// </summary>
    public virtual double GetWidth()
    {
        return this.GetLeading();
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    internal void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public virtual DoubleQuad GetDefaultFill()
    {
        return this.defaultFill;
    }

    internal virtual void SetDefaultFill(DoubleQuad value)
    {
        this.defaultFill = value;
    }

    public virtual ExportSettings GetDefaultStroke()
    {
        return this.defaultStroke;
    }

    internal virtual void SetDefaultStroke(ExportSettings value)
    {
        this.defaultStroke = value;
    }

    public virtual uint GetScale()
    {
        return this.scale;
    }

    public virtual void SetScale(uint value)
    {
        this.scale = value;
    }

    /// <summary>
    /// With width 2048 and scale 1000, ScaleWidth(12) gives 24.576; a scale of 0 yields infinity or
    /// NaN from double division rather than an exception.
    /// </summary>
    public virtual double ScaleWidth(double value)
    {
        return this.GetWidthValue() / this.GetScale() * value;
    }

    public virtual double ScaleDescent(double value)
    {
        return this.GetDescent() / this.GetScale() * value;
    }

    public virtual double ScaleLineGap(double value)
    {
        return this.GetLineGap() / this.GetScale() * value;
    }

    public virtual double ScaleAscent(double value)
    {
        return this.GetAscent() / this.GetScale() * value;
    }

    /// <summary>
    /// Uses GetWidth, so the result is 0 unless GetLeading is overridden.
    /// </summary>
    public virtual double MeasureLeading(double value)
    {
        return this.GetWidth() / this.GetScale() * value;
    }

    /// <summary>
    /// A later call for the same hash replaces the earlier value and fill.
    /// </summary>
    internal virtual void SetItemOverride(EquatableKey key, double value, DoubleQuad fill)
    {
        ItemOverride factor = new ItemOverride();
        factor.jwy = value;
        factor.jwz = fill;
        itemOverrides[key.GetHashCode()] = factor;
    }

    public virtual double GetItemValue(EquatableKey key)
    {
        ItemOverride factor;
        if (itemOverrides.TryGetValue(key.GetHashCode(), out factor))
        {
            return factor.jwy;
        }
        return 0;
    }

    /// <summary>
    /// Falls back to the default fill both when no override exists and when the override's fill is
    /// null.
    /// </summary>
    public virtual DoubleQuad GetItemColor(EquatableKey key)
    {
        DoubleQuad fill = null;
        int hash = key.GetHashCode();
        if (itemOverrides.ContainsKey(hash))
        {
            fill = itemOverrides[hash].jwz;
        }

        if (fill == null)
        {
            fill = this.GetDefaultFill();
        }
        return fill;
    }

    internal virtual void ResetState()
    {
    }

    /// <summary>
    /// Looks up the row for the first key's id, then the weight stored under the second key's id; a
    /// null row or a missing second id gives 0.
    /// </summary>
    public virtual double GetKerning(EquatableKey first, EquatableKey second)
    {
        Dictionary<int, WeightedIndex> target = this.pairTable[GetKeyId(first)];
        if (target != null)
        {
            int secondKey = GetKeyId(second);
            if (target.ContainsKey(secondKey))
            {
                return target[secondKey].weight;
            }
        }
        return 0;
    }

    /// <summary>
    /// The weight is stored with the second key's id as its index and handed to sze under the first
    /// key's id.
    /// </summary>
    internal virtual void SetPairValue(EquatableKey first, EquatableKey second, double value)
    {
        WeightedIndex target = new WeightedIndex();
        target.index = GetKeyId(second);
        target.weight = value;
        this.pairTable.sze(GetKeyId(first), target);
    }
}
