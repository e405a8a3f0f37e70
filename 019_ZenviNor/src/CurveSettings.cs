/*
 * Holds one curve's pattern index (Order), smoothness and closed flag, and caches the sample array
 * built from them. The setters for Order, Smoothness and Closed clear the cache on any change, so
 * the next BuildSamples call rebuilds it. BuildSamples looks up Order in a static table that all
 * instances share. The static methods edit that table, storing each pattern under both the
 * positive and the negative index.
 */
using System;
using System.Collections.Generic;

internal sealed class CurveSettings
{
    #region Fields

    /// <summary>
    /// The working table is the one BuildSamples reads; the tight table holds defaults that
    /// RebuildCache and LoadDefaults copy back into it.
    /// </summary>
    private static readonly Dictionary<int, float[]> _hatchPatternTightDefinitions;
    private static Dictionary<int, float[]> _hatchPatternDefinitions;

    internal float[] Samples;
    internal int Tag;
    /// <summary>
    /// -10 lies outside the accepted range (-8..8 or 99), so it stays until a valid value is given.
    /// </summary>
    internal int Order = -10;
    internal float Smoothness = 4.0f;
    internal bool Closed = true;

    #endregion

    #region Constructors and Destructor

    public CurveSettings()
    {
    }

    /// <summary>
    /// The given pattern becomes the cached Samples, so BuildSamples returns it unchanged until a
    /// setter clears it; Closed ends up false.
    /// </summary>
    public CurveSettings(float[] pattern)
    {
        Order = -10;
        Smoothness = 4.0f;
        Closed = true;
        this.Samples = pattern;
        Closed = false;
    }

    public CurveSettings(int value)
    {
        // A rejected value leaves Order at -10; for example, 8 is kept but 9 is ignored.
        if ((value > -9 && value < 9) || value == 99)
            Order = value;
    }

    public CurveSettings(int value, float angle)
    {
        // If the value is rejected, the angle is dropped as well.
        if ((value > -9 && value < 9) || value == 99)
        {
            Order = value;
            Smoothness = angle;
        }
    }

    public CurveSettings(int value, float angle, bool IsRelative)
    {
        if ((value > -9 && value < 9) || value == 99)
        {
            Order = value;
            Smoothness = angle;
            Closed = IsRelative;
        }
    }

    #endregion

    #region Methods and Implementation

    public float get_Smoothness()
    {
        return Smoothness;
    }

    public void set_Smoothness(float value)
    {
        // A changed value invalidates the cached samples.
        if (Smoothness != value)
        {
            Samples = null;
        }

        Smoothness = value;
    }

    public bool get_Closed()
    {
        return Closed;
    }

    public void set_Closed(bool value)
    {
        if (Closed != value)
        {
            Samples = null;
        }

        Closed = value;
    }

    public void set_Samples(float[] value)
    {
        Samples = value;
    }

    public int get_Order()
    {
        return this.Order;
    }

    public void set_Order(int value)
    {
        // The cache is cleared on any change, even when the range check below then rejects the
        // value.
        if (Order != value)
        {
            Samples = null;
        }

        if ((value > -9 && value < 9) || value == 99)
            Order = value;
    }

    public static void RebuildCache()
    {
        _hatchPatternDefinitions.Clear();
        foreach (var keyValuePair in _hatchPatternTightDefinitions)
        {
            _hatchPatternDefinitions.Add(keyValuePair.Key, keyValuePair.Value);
        }
    }

    /// <summary>
    /// For v = -3, both key 3 and key -3 map to c. Index 99 is never stored here.
    /// </summary>
    public static void RegisterSamples(int v, float[] c)
    {
        if (v != 99)
        {
            v = Math.Abs(v);
            _hatchPatternDefinitions[v] = c;
            _hatchPatternDefinitions[-v] = c;
        }
    }

    public static float[] GetSamples(int v)
    {
        return _hatchPatternDefinitions[v];
    }

    /// <summary>
    /// Restores both signs of v from the tight defaults; this needs entries for v and -v there.
    /// </summary>
    public static void LoadDefaults(int v)
    {
        if (v != 99)
        {
            v = Math.Abs(v);
            _hatchPatternDefinitions[v] = _hatchPatternTightDefinitions[v];
            _hatchPatternDefinitions[-v] = _hatchPatternTightDefinitions[-v];
        }
    }

    public float[] BuildSamples(float currentFontSize, float angle)
    {
        if (this.Samples == null)
        {
            // The indexer throws if Order has no entry; a null entry falls back to a one-element
            // zero array.
            var b = _hatchPatternDefinitions[this.Order];
            b = b ?? new float[1];
            this.Samples = LayoutMath.ComputeScaledArray(b, this.Smoothness, this.Closed, currentFontSize, angle);
        }

        return this.Samples;
    }

    public int get_Tag()
    {
        return Tag;
    }

    public void set_Tag(int value)
    {
        this.Tag = value;
    }

    /// <summary>
    /// The clone shares the cached Samples array and does not copy Tag.
    /// </summary>
    public object Clone()
    {
        return new CurveSettings
        {
            Order = this.Order,
            Smoothness = this.Smoothness,
            Closed = this.Closed,
            Samples = this.Samples
        };
    }

    #endregion
}
