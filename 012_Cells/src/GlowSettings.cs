/*
 * Holds one glow effect's settings: a color parameter object (`Params`) that is created on first
 * need, and a size kept as a scaled integer. `Size` converts through `UnitConverter3.msu`, while
 * `GetSizeScaled` and `SetSizeScaled` go through `UnitConverter3.mtd`. Intensity is read and
 * written as an alpha fraction on a `Fill3` built from `Source` and `Params`. `CopyFrom` and
 * `MatchesSettings` treat a null `Params` as its own state, distinct from any color.
 */
using System;
using System.Drawing;

internal sealed class GlowSettings
{
    [Tracked]
    internal ElementSource2 Source;
    internal CellColor Params;
    internal int ScaledSize;

    internal GlowSettings(ElementSource2 sheet)
    {
        this.Source = sheet;
    }

    /// <summary>
    /// Settings count as present when the size is nonzero or `Params` exists. A zero size with null
    /// `Params` means no glow settings.
    /// </summary>
    internal bool HasParams()
    {
        if (this.ScaledSize != 0) return true;
        if (Params != null) return true;
        return false;
    }

    public Fill3 CreateParams()
    {
        // Any call to `CreateParams`, including the one in `SetIntensity`, leaves `Params`
        // non-null afterwards, so `HasParams` then returns true.
        if (this.Params == null) 
            this.Params = new CellColor(true);
        return new Fill3(this.Source.arhs(), this.Params);
    }

    public void SetParams(Fill3 value)
    {
        this.Params = value.Values;
    }

    /// <summary>
    /// Gets or sets size of this glow effect.
    /// </summary>
    [Obsolete("Use GlowEffect.Size property instead.")]
    [InternalUse]
    public double Size
    {
        get
        {
            return (double)(this.ScaledSize) / UnitConverter3.msu;
        }
        set
        {
            // The int cast truncates toward zero, so the getter can return slightly less than the
            // value that was set.
            this.ScaledSize = (int)(value * UnitConverter3.msu);
        }
    }

    #region New added properties

    public double GetSizeScaled()
    {
        return UnitConverter3.mtd(this.ScaledSize);
    }

    public void SetSizeScaled(double value)
    {
        this.ScaledSize = UnitConverter3.mtd(value);
    }

    public double GetIntensity()
    {
        // Returns 0.0 without creating `Params`, so reading the intensity never changes what
        // `HasParams` reports.
        if (this.Params == null)
            return 0.0;
        return this.CreateParams().GetAlphaFraction();
    }
    public void SetIntensity(double value)
    {
        // The range is checked before `CreateParams`, so an out-of-range value throws without
        // creating `Params`.
        if (value < 0.0 || value > 1.0)
            throw new FormulaException(ErrorKind.InvalidData, "Opacity's value should be in range from 0.0 to 1.0");
        this.CreateParams().SetAlphaFraction(value);
    }
    #endregion

    internal void CopyFrom(GlowSettings source)
    {
        if (source.Params != null)
        {
            // A fresh `CellColor` is filled from the source through `anis`, so the two settings
            // objects never end up holding the same `Params` instance.
            this.Params = new CellColor(true);
            this.Params.anis(source.Params);
        }
        else
        {
            this.Params = null;
        }
        this.ScaledSize = source.ScaledSize;
    }
    internal bool MatchesSettings(GlowSettings glow)
    {
        // A null `Params` matches only another null. When both are set, `anim` decides, and the
        // scaled sizes must also be equal.
        if (this.Params == null)
        {
            if (glow.Params != null)
                return false;
        }
        else
        {
            if (glow.Params == null)
                return false;
            if (!this.Params.anim(glow.Params))
                return false;
        }
        if (this.ScaledSize != glow.ScaledSize)
            return false;
        return true;
    }
}
