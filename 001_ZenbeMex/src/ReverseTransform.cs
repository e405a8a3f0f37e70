/*
 * Decorates another counter set: every operation forwards to Target with its index passed through
 * Mapping.Map, so callers use mapped component order while Target does the work. Wrap is the
 * factory and returns the decorator as an IExtendedCounterSet. ToString lists the mapping entry by
 * entry.
 */
using System.Text;

internal sealed class ReverseTransform : ComponentTransformBase
{
    protected internal ReverseTransform(IExtendedCounterSet counters, DecodeContext context) : base(counters, context)
    {
    }

    public static IExtendedCounterSet Wrap(IExtendedCounterSet counters, DecodeContext context)
    {
        return new ReverseTransform(counters, context);
    }

    /// <summary>
    /// Only the index is remapped; format and value arguments pass through unchanged, and Target's
    /// result is returned as it is.
    /// </summary>
    public override PixelFormatBase Merge(PixelFormatBase format, int index)
    {
        return Target.Merge(format, Mapping.Map(index));
    }

    public override PixelFormatBase Accumulate(PixelFormatBase format, int index)
    {
        return Target.Accumulate(format, Mapping.Map(index));
    }

    public override int Accumulate(int index)
    {
        return Target.Accumulate(Mapping.Map(index));
    }

    public override int Scale(int index)
    {
        return ((ICounterSet)Target).Scale(Mapping.Map(index));
    }

    public override int Clip(int index)
    {
        return ((ICounterSet)Target).Clip(Mapping.Map(index));
    }

    public override int Resize(int index)
    {
        return ((ICounterSet)Target).Resize(Mapping.Map(index));
    }

    public override int Measure(int index)
    {
        return ((ICounterSet)Target).Measure(Mapping.Map(index));
    }

    public override int Offset(int index)
    {
        return ((ICounterSet)Target).Offset(Mapping.Map(index));
    }

    public override int Rotate(int index)
    {
        return ((ICounterSet)Target).Rotate(Mapping.Map(index));
    }

    public override int Skew(int index)
    {
        return ((ICounterSet)Target).Skew(Mapping.Map(index));
    }

    public override int Offset(int value, int index)
    {
        return ((ICounterSet)Target).Offset(value, Mapping.Map(index));
    }

    public override int Measure(int value, int index)
    {
        return ((ICounterSet)Target).Measure(value, Mapping.Map(index));
    }

    public override string ToString()
    {
        // Starts with a string-table prefix and Count, then adds one separator-led entry for each
        // index i, holding i and Map(i) and closed with ']'. A final ']' closes the whole string,
        // so Count 2 gives two entries and Count 0 gives none.
        StringBuilder builder = new StringBuilder(StringTable2.Lookup(-2076491310)).Append(Count);
        for (int i = 0; i < Count; i++)
        {
            builder.Append(ComponentTransformBase.Separator).Append(StringTable2.Lookup(-2076491281)).Append(i)
                .Append(StringTable2.Lookup(-2076491748)).Append(Mapping.Map(i)).Append(']');
        }

        return builder.Append(']').ToString();
    }
}
