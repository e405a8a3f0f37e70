/*
 * Holds a public Offset and two lists of uint, each created empty on first get and replaceable,
 * null included, through its setter.
 */
using System.Collections.Generic;

/// <summary>
/// As a struct, a list created lazily by a getter is stored only in the copy the getter ran on, so
/// copies made earlier still hold null.
/// </summary>
internal struct ContextLists
{
    public uint Offset;

    private List<uint> primary;

    private List<uint> secondary;

    public List<uint> GetPrimary()
    {
        if (primary == null)
        {
            primary = new List<uint>();
        }

        return primary;
    }

    public void SetPrimary(List<uint> values)
    {
        primary = values;
    }

    public List<uint> GetSecondary()
    {
        if (secondary == null)
        {
            secondary = new List<uint>();
        }

        return secondary;
    }

    public void SetSecondary(List<uint> values)
    {
        secondary = values;
    }
}
