/*
 * Keeps a dictionary from original integer colour values to replacement holders and rewrites value
 * arrays through it. ApplyTo registers the array's values as keys and points each key at the
 * palette entry nearest by squared ARGB distance. It then overwrites each element with its
 * mapping. ReassignNearest redoes the nearest step for another palette, and ApplyMode reuses the
 * current mappings as they are. Nearest-entry searches read the mode stored on the instance.
 */
using System.Collections.Generic;

internal abstract class GlyphSubstitution
{
    private Dictionary<int, ValueHolder2> _substitutions;
    private ScaleMode _kind;
    private ColorSpaceKind _mode;

    public abstract ColorPalette3 SubstituteSet(int[] values, int count);

    public abstract ColorPalette3 SubstituteGlyph(int value);

    public GlyphSubstitution()
    {
        _substitutions = new Dictionary<int, ValueHolder2>();
    }

    public Dictionary<int, ValueHolder2> GetSubstitutions()
    {
        if (_substitutions == null)
        {
            _substitutions = new Dictionary<int, ValueHolder2>();
        }
        return _substitutions;
    }

    protected ScaleMode GetKind()
    {
        return _kind;
    }

    protected void SetKind(ScaleMode kind)
    {
        _kind = kind;
    }

    protected ColorSpaceKind GetMode()
    {
        return this._mode;
    }

    protected void SetMode(ColorSpaceKind mode)
    {
        this._mode = mode;
    }

    /// <summary>
    /// ScaleMode.None yields null rather than an instance, so callers must check for null; every
    /// kind other than None and Single throws ArgumentException.
    /// </summary>
    public static GlyphSubstitution Create(ScaleMode kind)
    {
        switch (kind)
        {
            case ScaleMode.None:
                return null;
            case ScaleMode.Single:
                return new SingleSubstitution();
            default:
                throw new System.ArgumentException(ResourceStrings.GetString(-1405853717));
        }
    }

    /// <summary>
    /// A power of 2 between 2 and 256 is required
    /// </summary>
    public static bool IsPowerOfTwoSize(ColorPalette3 palette)
    {
        // Clearing the lowest set bit leaves zero only for powers of two: 16 & 15 is 0, so 16
        // passes, while 12 & 11 is 8, so 12 fails.
        var size = palette.GetSize();
        return (size >= 2) && (size <= 256) && ((size & (size - 1)) == 0);
    }

    public virtual void SubstituteAll(int[] values)
    {
        this.EnsureMappings(values, true);
    }

    public void ReassignNearest(ColorPalette3 palette)
    {
        if (_substitutions != null)
        {
            foreach (var entry in _substitutions)
            {
                // Each stored value is replaced by the palette entry nearest its key under the
                // current mode.
                entry.Value.SetValue(this.FindClosest(entry.Key, palette));
            }
        }
    }

    public int FindClosest(int value, ColorPalette3 palette)
    {
        // An exact match (distance 0) returns at once. Otherwise the first candidate with the
        // strictly smallest distance wins ties, and an empty palette returns value unchanged.
        var smallest = int.MaxValue;
        var block = value;

        var values = palette.GetEntries();
        foreach (var candidate in values)
        {
            var result = GetDistance(value, candidate, GetMode());
            if (result == 0)
            {
                return value;
            }

            if (result < smallest)
            {
                smallest = result;
                block = candidate;
            }
        }

        return block;
    }

    public int Lookup(int value)
    {
        if (_substitutions.ContainsKey(value))
        {
            return _substitutions[value].GetValue();
        }
        return value;
    }

    public int[] ApplyTo(int[] values, ColorPalette3 palette, ColorSpaceKind mode)
    {
        // Keys are added only while the map is empty, so a later call with new values leaves them
        // unmapped and Lookup passes them through.
        this.EnsureMappings(values, false);

        foreach (var entry in _substitutions)
        {
            entry.Value.SetValue(this.FindClosest(entry.Key, palette));
        }

        // The nearest entries above were chosen under the mode stored before this call; the mode
        // passed here applies only to later searches.
        this.SetMode(mode);

        for (var index = 0; index < values.Length; index++)
        {
            values[index] = this.Lookup(values[index]);
        }

        return values;
    }

    public int[] ApplyMode(int[] values, ColorPalette3 palette, ColorSpaceKind mode)
    {
        this.SetMode(mode);

        for (var index = 0; index < values.Length; index++)
        {
            values[index] = this.Lookup(values[index]);
        }

        return values;
    }

    protected void EnsureMappings(int[] values, bool force)
    {
        if ((_substitutions.Count == 0) | (force))
        {
            for (var index = 0; index < values.Length; index++)
            {
                if (!_substitutions.ContainsKey(values[index]))
                {
                    _substitutions.Add(values[index], new ValueHolder2(values[index]));
                }
            }
        }
    }

    private static int GetDistance(int first, int second, ColorSpaceKind mode)
    {
        if (mode == ColorSpaceKind.Argb)
        {
            // Channels are unsigned bytes, so the sum of four squares is at most 4 × 65025 =
            // 260100 and fits in int. Example: 0xFF102030 against 0xFF102033 differs only in blue
            // by 3, giving 9.
            var alpha = (byte)(first >> 24) - (byte)(second >> 24);
            var red = (byte)(first >> 16) - (byte)(second >> 16);
            var green = (byte)(first >> 8) - (byte)(second >> 8);
            var blue = (byte)first - (byte)second;
            return (alpha * alpha) + (red * red) + (green * green) + (blue * blue);
        }
        // Only Argb is handled; any other mode throws out of FindClosest and every method that
        // calls it.
        throw new System.NotSupportedException();
    }
}
