using System;

using ZenbeMex.XAttr;

/// <summary>
/// Describes a segment by its kind and the number of units it repeats.
/// </summary>
internal sealed class Segment
{
    internal Segment()
        : this(ColorIndex2.None, 0)
    {
    }

    /// <summary>
    /// The count is stored without checks, so a negative count gives a negative total.
    /// </summary>
    internal Segment(ColorIndex2 kind, int count)
    {
        mKind = kind;
        mCount = count;
    }

    /// <summary>
    /// Gets the kind of the segment.
    /// </summary>
    [Justification]
    internal ColorIndex2 GetKind()
    {
        return mKind;
    }

    /// <summary>
    /// Gets the number of units.
    /// </summary>
    [Justification]
    internal int GetCount()
    {
        return mCount;
    }

    /// <summary>
    /// Converts an instance of this class to human readable form suitable for debugging.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0},{1}", GetKind(), GetCount());
    }

    /// <summary>
    /// Gets the total length the segment takes.
    /// </summary>
    internal int GetTotalLength()
    {
        // Example: a Triple segment of 4 units is 0 + 3 * 4 = 12, while an Outset segment of any
        // count is 1 because its units have size zero. Kinds that GetUnitSize does not list throw
        // here.
        return GetPrefixLength() + GetUnitSize() * GetCount();
    }

    /// <summary>
    /// Gets the length that precedes the units.
    /// </summary>
    internal int GetPrefixLength()
    {
        // Only Outset carries a one-unit prefix; every other kind starts directly with its units.
        if (GetKind() == ColorIndex2.Outset)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Gets the size of a single unit.
    /// </summary>
    internal int GetUnitSize()
    {
        // Every listed kind maps to 0, 1 or 3. Moving a kind between groups changes every total
        // computed for it.
        switch (GetKind())
        {
            case ColorIndex2.Single:
                return 1;
            case ColorIndex2.Triple:
                return 3;
            case ColorIndex2.Outset:
            case ColorIndex2.Inset:
            case ColorIndex2.Emboss:
                return 0;
            case ColorIndex2.ThinThickSmallGap:
            case ColorIndex2.ThickThinSmallGap:
            case ColorIndex2.ThinThickThinSmallGap:
            case ColorIndex2.ThinThickMediumGap:
            case ColorIndex2.ThickThinMediumGap:
            case ColorIndex2.ThinThickThinMediumGap:
            case ColorIndex2.ThinThickLargeGap:
            case ColorIndex2.ThickThinLargeGap:
            case ColorIndex2.ThinThickThinLargeGap:
                return 1;
            case ColorIndex2.Wave:
            case ColorIndex2.DoubleWave:
            case ColorIndex2.DashSmallGap:
            case ColorIndex2.DashDotStroker:
            case ColorIndex2.Emboss3D:
            case ColorIndex2.Engrave3D:
            case ColorIndex2.DotDash:
            case ColorIndex2.DotDotDash:
            case ColorIndex2.Dashed:
            case ColorIndex2.Dotted:
            case ColorIndex2.Hairline:
                return 0;
            case ColorIndex2.Thick:
            case ColorIndex2.Double:
                return 1;
            default:
                throw new InvalidOperationException("Unexpected border type.");
        }
    }

    private readonly ColorIndex2 mKind;
    private readonly int mCount;
}
