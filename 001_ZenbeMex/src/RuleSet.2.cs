/*
 * Accumulates CellState flags: the constructor starts at None, and AddFlag and SetPreferredWidth
 * only OR bits in, so nothing clears them.
 */
using System;

using ZenbeMex.Tables;

internal sealed class RuleSet
{
    private CellState flags;

    internal RuleSet()
    {
        SetFlags(CellState.None);
    }

    private CellState GetFlags()
    {
        return flags;
    }

    private void SetFlags(CellState value)
    {
        flags = value;
    }

    internal void AddFlag(CellState flag)
    {
        SetFlags(GetFlags() | flag);
    }

    /// <summary>
    /// True only when every bit of the given flag is set.
    /// </summary>
    internal bool HasFlag(CellState flag)
    {
        return (GetFlags() & flag) == flag;
    }

    internal bool IsNone()
    {
        return GetFlags() == CellState.None;
    }

    /// <summary>
    /// True only when Auto is the only flag set, not merely one of several.
    /// </summary>
    internal bool IsAuto()
    {
        return GetFlags() == CellState.Auto;
    }

    /// <summary>
    /// Unknown width types throw. The flag is added on top of earlier ones, so calling with Points
    /// and then Percent leaves both set.
    /// </summary>
    internal void SetPreferredWidth(PreferredWidth width)
    {
        switch (width.Type)
        {
            case PreferredWidthType.Points:
                AddFlag(CellState.Points);
                return;
            case PreferredWidthType.Percent:
                AddFlag(CellState.Percent);
                return;
            case PreferredWidthType.Auto:
                AddFlag(CellState.Auto);
                return;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076690105));
        }
    }
}
