/*
 * Maps each ColorAdjustType to a value, with lookups falling back to the Default entry.
 */
using System.Drawing.Imaging;
using System.Collections.Generic;

internal sealed class ColorAdjustMap<T>
{
    public ColorAdjustMap()
    {
        this.entries = new Dictionary<ColorAdjustType, T>();
    }
 
    public void Set(ColorAdjustType d, T v)
    {
        this.entries[d] = v;
	}

    public T Get(ColorAdjustType d)
    {
        T g;

        if (this.entries.TryGetValue(d, out g))
        {
            return g;
        }

        // A type without its own entry inherits Default's value; with neither present, default(T)
        // is returned.
        if (this.entries.TryGetValue(ColorAdjustType.Default, out g))
        {
            return g;
        }

        return default(T);
    }

    public void Remove(ColorAdjustType d)
    {
        this.entries.Remove(d);
    }

    public ColorAdjustMap<T> Clone()
    {
        // Copies the dictionary, so a later Set or Remove on either map does not affect the other.
        return
            new ColorAdjustMap<T>() { 
                entries = new Dictionary<ColorAdjustType, T>(this.entries)
            };
    }

    private Dictionary<ColorAdjustType, T> entries;
}
