/*
 * Pairs a list id and a mutable level with a ListFormat and a list level number. Apply then pushes
 * both onto the ListFormat.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListLevelBinding
{
    private readonly int listId;
    private int level;
    private readonly ListFormat autolist;
    private readonly int listlevel;

    internal ListLevelBinding(int listId, int level, ListFormat autolist, int listlevel)
    {
        this.listId = listId;
        SetLevel(level);
        this.autolist = autolist;
        this.listlevel = listlevel;
    }

    /// <summary>
    /// The level is read at call time, so any SetLevel made after construction is applied. fgld
    /// receives it before ListLevelNumber is assigned.
    /// </summary>
    internal void Apply()
    {
        autolist.fgld(GetLevel());
        autolist.ListLevelNumber = listlevel;
    }

    internal int GetListId()
    {
        return listId;
    }

    internal int GetLevel()
    {
        return level;
    }

    internal void SetLevel(int level)
    {
        this.level = level;
    }
}
