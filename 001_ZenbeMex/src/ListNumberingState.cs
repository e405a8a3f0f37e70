/*
 * Tracks numbering for one list with nine level counters, one for each list level, built from the
 * list's first nine levels.
 */
using ZenbeMex.Lists;

internal sealed class ListNumberingState
{
    private readonly List mList;
    private readonly int mListId;
    private readonly ListLevelCounter[] mLevels;

    internal ListNumberingState(List list, int listId)
    {
        mList = list;
        mListId = listId;
        mLevels = new ListLevelCounter[9];
        for (int i = 0; i < 9; i++)
        {
            ListLevelCounter counter = new ListLevelCounter(GetList().ListLevels[i]);
            mLevels[i] = counter;
        }
    }

    /// <summary>
    /// For level 2, this increments levels 0 and 1 only if they are not yet counting, always
    /// increments level 2, and resets levels 3 to 8; level must be between 0 and 8.
    /// </summary>
    internal void RestartAtLevel(int level)
    {
        for (int i = 0; i < level; i++)
        {
            ListLevelCounter counter = GetLevel(i);
            if (!counter.IsCounting())
                counter.Increment();
        }

        GetLevel(level).Increment();

        for (int i = level + 1; i < 9; i++)
        {
            GetLevel(i).Reset();
        }
    }

    internal ListLevelCounter GetLevel(int level)
    {
        return mLevels[level];
    }

    internal List GetList()
    {
        return mList;
    }

    internal int GetListId()
    {
        return mListId;
    }
}
