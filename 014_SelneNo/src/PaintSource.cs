/*
 * Defines a fixed set of shared paint kinds, each with a key, a display name and a rank. The
 * constructor is private, so the five static instances are the only ones. They can be compared by
 * reference, as RenderStateWriter does. FromKind maps a PixelCategory to one of three of them.
 */
using System;

internal sealed class PaintSource
{
    private readonly string key;
    private readonly string displayName;
    private readonly int rank;
    /// <summary>
    /// Rank values: solid 1, pattern 3, gradient 4, texture 1 and empty 0. Solid and texture share
    /// the same rank.
    /// </summary>
    private static readonly PaintSource solid = new PaintSource(StringTable.GetString(1522695909), StringTable.GetString(1523047422), 1);
    private static readonly PaintSource pattern = new PaintSource(StringTable.GetString(1522694869), StringTable.GetString(1523012349), 3);
    private static readonly PaintSource gradient = new PaintSource(StringTable.GetString(1522694853), StringTable.GetString(1522916957), 4);
    private static readonly PaintSource texture = new PaintSource(StringTable.GetString(1522693532), StringTable.GetString(1523047406), 1);
    private static readonly PaintSource empty = new PaintSource(StringTable.GetString(1522688155), string.Empty, 0);

    private PaintSource(string key, string displayName, int rank)
    {
        this.key = key;
        this.displayName = displayName;
        this.rank = rank;
    }

    /// <summary>
    /// Only Start, End and Both are mapped, to pattern, texture and solid. Any other category
    /// throws InvalidOperationException, and gradient and empty cannot be returned here.
    /// </summary>
    internal static PaintSource FromKind(PixelCategory category)
    {
        switch (category)
        {
            case PixelCategory.Start:
                return PaintSource.GetPattern();
            case PixelCategory.End:
                return PaintSource.GetTexture();
            case PixelCategory.Both:
                return PaintSource.GetSolid();
            default:
                throw new InvalidOperationException(StringTable.GetString(1522555960));
        }
    }

    internal static PaintSource GetSolid()
    {
        return PaintSource.solid;
    }

    internal static PaintSource GetPattern()
    {
        return PaintSource.pattern;
    }

    internal static PaintSource GetGradient()
    {
        return PaintSource.gradient;
    }

    internal static PaintSource GetTexture()
    {
        return PaintSource.texture;
    }

    internal static PaintSource GetEmpty()
    {
        return PaintSource.empty;
    }

    internal string GetKey()
    {
        return key;
    }

    internal string GetDisplayName()
    {
        return displayName;
    }

    internal int GetRank()
    {
        return rank;
    }
}
