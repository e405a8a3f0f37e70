using ZenbeMex.Lists;
using System;
using System.Collections.Generic;

/// <summary>
/// Maintains the numbering counters of a list on a per level basis.
/// The counters are maintained here and relied upon to build the list labels.
/// </summary>
internal sealed class ListNumberTracker
{
    /// <summary>
    /// The constructor for list.
    /// </summary>
    internal ListNumberTracker(ZenbeMex.Lists.List list)
    {
        // This constructor and the copy constructor set the list style and the started-list set;
        // the nested-list constructor leaves both null.
        mListStyle = list.fgcx();
        mList = list;

        mStartedListIds = new UniqueSet<int>();

        Initialize();
    }

    /// <summary>
    /// Constructor for nested list.
    /// </summary>
    internal ListNumberTracker(ZenbeMex.Lists.List list, int level, int[] restart)
    {
        mList = list;
        SetCurrentLevel(level);
        // Uses the caller's array as-is, so later counter changes write into the array passed as
        // restart.
        mCounts = restart;
        mUsedCounts = new int[mList.ListLevels.Count];
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    private ListNumberTracker(ListNumberTracker rhs)
    {
        mList = rhs.mList;
        mListStyle = rhs.mListStyle;
        if (rhs.mStartedListIds != null)
            mStartedListIds = new UniqueSet<int>(rhs.mStartedListIds);
        SetCurrentLevel(rhs.GetCurrentLevel());
        SetStyleFlags(rhs.GetStyleFlags());
        // Copies the counter arrays so the clone and the original can advance independently.
        mCounts = new int[rhs.mCounts.Length];
        rhs.mCounts.CopyTo(mCounts, 0);
        mUsedCounts = new int[rhs.mUsedCounts.Length];
        rhs.mUsedCounts.CopyTo(mUsedCounts, 0);
        SetLevelFlags(rhs.GetLevelFlags());
        // The formatter is built over the copied counters, not the original's.
        mFormatter = new ListNumberFormatter(mCounts, mList);
    }

    /// <summary>
    /// Makes a copy of the list.
    /// </summary>
    internal ListNumberTracker Clone()
    {
        return new ListNumberTracker(this);
    }

    /// <summary>
    /// Resets all level indices at or above <paramref name="lvlNumber"/>.
    /// </summary>
    internal void RestartAtLevel(int lvlNumber)
    {
        // The level is set one below lvlNumber so the next advance to lvlNumber counts as moving
        // down.
        var newIndex = lvlNumber - 1;
        SetCurrentLevel(newIndex);
        SetLevelFlags(BitOperations2.GetLowBits(GetLevelFlags(), lvlNumber));
        mUsedCounts = new int[mList.ListLevels.Count];

        if (mCounts == null)
        {
            mCounts = new int[mList.ListLevels.Count];
        }
        else
        {
            for (int i = lvlNumber; i < mCounts.Length; i++)
                mCounts[i] = 0;
        }

        // Stores start-at minus one because AdvanceListLevel increments before the value is shown;
        // a level starting at 1 holds 0.
        for (int i = lvlNumber; i < mCounts.Length; i++)
            mCounts[i] = mList.fgdb(i) - 1;

        mFormatter = new ListNumberFormatter(mCounts, mList);
    }

    /// <summary>
    /// Handles new Overrides, removals, or changes of lists.
    /// </summary>
    internal void AdvanceToList(ZenbeMex.Lists.List list, int lvl)
    {
        AdvanceListLevel(list, lvl, true);
    }

    /// <summary>
    /// Handles new Overrides, removals, or changes of lists.
    /// </summary>
    internal void AdvanceListLevel(ZenbeMex.Lists.List list, int lvl, bool check)
    {
        mList = list;
        lvl = mList.ListLevels.fghk(lvl);

        // A list's start values are loaded once per list id; after the first time, counting
        // continues.
        if (!mStartedListIds.ehts(list.ListId))
        {
            for (int i = lvl; i < mCounts.Length; i++)
            {
                if (list.fgda(i))
                {
                    mStartedListIds.Add(list.ListId);
                    mCounts[i] = list.fgdb(i) - 1;
                }
            }
        }

        // Every advance to a level adds one to that level's counter.
        mCounts[lvl] = mCounts[lvl] + 1;
        // Intermediate levels skipped when jumping down several levels are also advanced unless
        // GetIncrement says they restart.
        for (int i = GetCurrentLevel() + 1; i < lvl; i++)
        {
            int incValue = GetIncrement(GetRestartAfterLevel(i), i);
            mCounts[i] = mCounts[i] + incValue;
        }

        // Only perform the following logic once the list is started (means that list was seen before).
        // If no level was started, there is no reason to do the logic because nothing is restarted.
        if (GetLevelFlags() != 0 && lvl != GetCurrentLevel())
        {
            // If it is not a nested list, we can get all lower levels from the overriding list.
            // Currently we just assume that nested lists have definitions for all levels.
            if (list.fgcw().djyb() > 0)
            {
                // Try to find paragraph which matches certain level.
                mFormatter.cthu(list, GetCurrentLevel(), lvl);
            }
        }

        // Handle going back to a lower level.
        if (lvl < GetCurrentLevel())
        {
            // Going back up resets deeper levels whose RestartAfterLevel is at or above the new
            // level.
            for (int i = lvl + 1; i < mCounts.Length; i++)
            {
                if (GetRestartAfterLevel(i) >= lvl)
                {
                    // Simply note that the list levels are restarted.
                    // The list levels will be restarted in the next cycle after setting the appropriate state.
                    var lt = ListNumberFormatter.cthu(i, list);
                    // Stores start-at minus one so the increment on the next advance yields the
                    // start value.
                    mCounts[i] = (lt != null) ? lt.ajnj().StartAt : list.fgdb(i);

                    //  Adjust in advance, because later it will be incremented.
                    mCounts[i]--;
                }
            }
        }

        SetCurrentLevel(lvl);

        if (check)
            SetRestartLevel(lvl);

        // Marks this level as seen, then clears every flag above it, so only levels 0..lvl stay
        // set.
        SetLevelFlags(BitOperations2.SetOrClearBits(GetLevelFlags(), 1 << lvl, true));
        SetLevelFlags(BitOperations2.GetLowBits(GetLevelFlags(), lvl + 1));
    }

    /// <summary>
    /// Checks whether we need to restart the start at level.
    /// </summary>
    private int GetIncrement(int restartAfter, int nCurLvl)
    {
        int incValue = 1;

        // No level seen yet, so intermediate levels always advance by one.
        if (GetLevelFlags() == 0)
            return incValue;

        // Ignore '-1' since it means that the list should 'never restart'.
        if (restartAfter < 0)
            incValue = 0;

        // Restart the list if the parent and any intermediate levels have changed.
        for (int level = restartAfter + 1; level < nCurLvl; level++)
        {
            // Any seen level between restartAfter and the current level means the counter
            // restarts, so it is not incremented.
            if (BitOperations2.AnyBitSet(GetLevelFlags(), 1 << level))
            {
                incValue = 0;
                break;
            }
        }

        return incValue;
    }

    /// <summary>
    /// Returns the current index according to the list level.
    /// Wrapper for method, used when <see cref="mList"/> is unknown.
    /// </summary>
    internal int GetCurrentCount()
    {
        return GetCountForLevel(GetCurrentLevel());
    }

    /// <summary>
    /// Sets the new index value.
    /// Wrapper for method, used when <see cref="mList"/> is unknown.
    /// </summary>
    internal void SetCurrentCount(int value)
    {
        SetCountForLevel(GetCurrentLevel(), value);
    }

    /// <summary>
    /// Mark to show that a paragraph belongs to nested list at the passed level.
    /// </summary>
    internal void IncrementUsedCount()
    {
        mUsedCounts[mList.ListLevels.fghk(GetCurrentLevel())] = mUsedCounts[mList.ListLevels.fghk(GetCurrentLevel())] + 1;
    }

    /// <summary>
    /// Returns the current index according to the list level.
    /// </summary>
    internal int GetCountForLevel(int lvl)
    {
        int index = mList.ListLevels.fghk(lvl);
        // The shown count subtracts the entries already used by nested-list paragraphs at that
        // level.
        return mCounts[index] - mUsedCounts[index];
    }

    /// <summary>
    /// Returns the list level according to current state.
    /// </summary>
    internal ZenbeMex.Lists.ListLevel GetCurrentListLevel()
    {
        return GetListLevel(GetCurrentLevel());
    }

    /// <summary>
    /// Returns the list level according to current state.
    /// </summary>
    internal ZenbeMex.Lists.ListLevel GetListLevel(int level)
    {
        return mList.fgdc(level);
    }

    /// <summary>
    /// Initializes the counters of all levels.
    /// </summary>
    private void Initialize()
    {
        // Level -1 means no level is current yet, so the first advance to any level counts as
        // moving down.
        SetCurrentLevel(-1);
        mCounts = new int[mList.ListLevels.Count];
        mUsedCounts = new int[mList.ListLevels.Count];
        SetLevelFlags(0);
        mFormatter = new ListNumberFormatter(mCounts, mList);
        for (int i = 0; i < mCounts.Length; i++)
            mCounts[i] = mList.fgdb(i) - 1;
    }

    /// <summary>
    /// Returns value of <see cref="ZenbeMex.Lists.ListLevel.RestartAfterLevel"/> for specified <paramref name="level"/>.
    /// </summary>
    private int GetRestartAfterLevel(int level)
    {
        return mList.ListLevels.fghj(level).RestartAfterLevel;
    }

    /// <summary>
    /// Sets the counter value for the specified level.
    /// </summary>
    private void SetCountForLevel(int lvl, int value)
    {
        mCounts[mList.ListLevels.fghk(lvl)] = value;
    }

    /// <summary>
    /// The list definition id.
    /// </summary>
    internal int GetListId()
    {
        return mList.ListId;
    }

    /// <summary>
    /// The current level number.
    /// </summary>
    internal int GetCurrentLevel()
    {
        return mCurrentLevel;
    }

    /// <summary>
    /// The current level number.
    /// </summary>
    private void SetCurrentLevel(int value)
    {
        mCurrentLevel = value;
    }

    /// <summary>
    /// The restart level.
    /// </summary>
    internal int GetRestartLevel()
    {
        return mRestartLevel;
    }

    /// <summary>
    /// The restart level.
    /// </summary>
    private void SetRestartLevel(int value)
    {
        mRestartLevel = value;
    }

    /// <summary>
    /// The style flags.
    /// </summary>
    internal int GetStyleFlags()
    {
        return mStyleFlags;
    }

    /// <summary>
    /// The style flags.
    /// </summary>
    internal void SetStyleFlags(int value)
    {
        mStyleFlags = value;
    }

    /// <summary>
    /// The list style definition.
    /// </summary>
    internal ListDefinition3 GetListStyle()
    {
        return mListStyle;
    }

    internal int GetLevelFlags()
    {
        return mLevelFlags;
    }

    private void SetLevelFlags(int value)
    {
        mLevelFlags = value;
    }

    private int mCurrentLevel;
    private int mRestartLevel;
    private int mStyleFlags;
    private readonly ListDefinition3 mListStyle;
    private int mLevelFlags;
    private ZenbeMex.Lists.List mList;
    private readonly UniqueSet<int> mStartedListIds;
    private int[] mCounts;
    private int[] mUsedCounts;
    private ListNumberFormatter mFormatter;
}
