/*
 * Provides five fixed SortOrder instances, each with a label, a description and a rank, created
 * once and shared. FromKind picks one from a PixelKind: Rgb gets the rank-3 instance, while Gray
 * and Indexed get two different rank-1 instances, and any other kind throws
 * InvalidOperationException. The tertiary (rank 4) and unnamed (rank 0, empty description)
 * instances are reached only through their getters. Because two instances share rank 1, code must
 * compare instances, not ranks, to tell them apart.
 */
using System;

internal sealed class SortOrder
{
    private readonly string label;
    private readonly string description;
    private readonly int rank;

    private static readonly SortOrder primary = new SortOrder(ResourceStrings2.GetString(-923446087), ResourceStrings2.GetString(-923316585), 1);
    private static readonly SortOrder secondary = new SortOrder(ResourceStrings2.GetString(-923445522), ResourceStrings2.GetString(-923369099), 3);
    private static readonly SortOrder tertiary = new SortOrder(ResourceStrings2.GetString(-923446732), ResourceStrings2.GetString(-923416915), 4);
    private static readonly SortOrder quaternary = new SortOrder(ResourceStrings2.GetString(-923768018), ResourceStrings2.GetString(-923331013), 1);
    private static readonly SortOrder unnamed = new SortOrder(ResourceStrings2.GetString(-922787624), string.Empty, 0);

    /// <summary>
    /// Because the constructor is private, no instances exist besides the five static ones.
    /// </summary>
    private SortOrder(string label, string description, int rank)
    {
        this.label = label;
        this.description = description;
        this.rank = rank;
    }

    internal static SortOrder FromKind(PixelKind kind)
    {
        switch (kind)
        {
            case PixelKind.Rgb:
                return GetSecondary();
            case PixelKind.Gray:
                return GetQuaternary();
            case PixelKind.Indexed:
                return GetPrimary();
            default:
                throw new InvalidOperationException(ResourceStrings2.GetString(-922787670));
        }
    }

    internal static SortOrder GetPrimary()
    {
        return primary;
    }

    internal static SortOrder GetSecondary()
    {
        return secondary;
    }

    internal static SortOrder GetTertiary()
    {
        return tertiary;
    }

    internal static SortOrder GetQuaternary()
    {
        return quaternary;
    }

    internal static SortOrder GetUnnamed()
    {
        return unnamed;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal string GetDescription()
    {
        return description;
    }

    internal int GetRank()
    {
        return rank;
    }
}
