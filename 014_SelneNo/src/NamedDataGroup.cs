/*
 * Holds a named list of CAD attributes plus a position. The static FindByCode scans that list for
 * the first attribute whose Code equals the group-code enum's int value.
 */
using System.Collections.Generic;

[Tag]
internal sealed class NamedDataGroup
{
    private List<CadAttribute> dataList;
    private string name;

    internal PositionInfo Position;

    public NamedDataGroup()
    {
        // The list starts empty rather than null, so a fresh group can be searched at once.
        DataList = new List<CadAttribute>();
    }

    public List<CadAttribute> DataList
    {
        get
        {
            return dataList;
        }
        set
        {
            dataList = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    /// <summary>
    /// Linear scan in list order, so with duplicate codes only the earliest entry is returned; a
    /// null group, an empty list or no match all give null.
    /// </summary>
    public static CadAttribute FindByCode(NamedDataGroup group, CadGroupCode code)
    {
        if (group != null && group.DataList.Count > 0)
        {
            for (int i = 0; i < group.DataList.Count; i++)
            {
                if (group.DataList[i].Code == (int)code)
                {
                    return group.DataList[i];
                }
            }
        }
        return null;
    }
}
