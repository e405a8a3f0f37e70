/*
 * Decides whether work may start, using the active and queue limits, the bounds held in a
 * LayoutBounds and a RuleSet check. CanStart reads either the queue limit or the active limit. It
 * rejects exclusive requests when that limit is nonzero, and any request whose doubled weight
 * pushes it past 5. It then applies the bound and queue checks. The setters reject negative
 * values, and setting the queued count pauses the governor.
 */
using System;

internal sealed class LoadGovernor
{
    private readonly LayoutBounds limits;
    private bool paused;
    private readonly RuleSet rules;
    private int queuedCount;
    private int maxActive;
    private int maxQueue;

    internal LoadGovernor()
    {
        this.limits = new LayoutBounds();
        this.rules = new RuleSet();
    }

    internal LayoutBounds GetLimits()
    {
        return this.limits;
    }

    internal bool CanStart(bool exclusive, bool queued, int weight)
    {
        // Queued requests are measured against the queue limit and others against the active
        // limit; with Create's default of 360 active, a non-queued request of weight 1 gives 360 +
        // 2 = 362 > 5 and is refused by the weight check.
        int current = queued ? this.MaxQueue() : (this.MaxActive());
        if (current > 0 & exclusive)
        {
            return false;
        }
        if (current + (weight * 2) > 5)
        {
            return false;
        }
        if (this.GetLimits().Minimum() > 5)
        {
            return false;
        }
        if (!queued)
        {
            // Non-queued requests also need a queued count of zero and a Maximum bound of at most
            // 5.
            if (this.QueuedCount() > 0 || (this.TertiaryLimit()) > 5)
            {
                return false;
            }
        }
        // Once every limit passes, the result is the inverse of the rule set's check against
        // CellState.Blocked.
        return !this.GetRules().bfpo(CellState.Blocked);
    }

    internal static LoadGovernor Create()
    {
        LoadGovernor governor = new LoadGovernor();
        governor.SetMaxActive(360);
        return governor;
    }

    internal int MaxQueue()
    {
        return this.maxQueue;
    }

    internal void SetMaxQueue(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076689636));
        }
        this.maxQueue = value;
    }

    internal int MaxActive()
    {
        return this.maxActive;
    }

    internal void SetMaxActive(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076689655));
        }
        this.maxActive = value;
    }

    internal bool HasActive()
    {
        return (this.MaxActive()) > 0;
    }

    internal int QueuedCount()
    {
        return this.queuedCount;
    }

    internal void SetQueuedCount(int value)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076689658));
        }
        this.queuedCount = value;
        // Every successful call pauses the governor, even with zero; paused is never cleared in
        // this class, so IsReady and IsIdle then stay false.
        this.SetPaused(true);
    }

    internal bool IsPaused()
    {
        return this.paused;
    }

    private void SetPaused(bool value)
    {
        this.paused = value;
    }

    internal RuleSet GetRules()
    {
        return this.rules;
    }

    internal bool IsReady()
    {
        return !this.IsPaused() && this.GetRules().bfpn();
    }

    internal bool IsIdle()
    {
        return !this.HasActive() && !this.IsPaused();
    }

    internal int EffectiveLoad()
    {
        return Math.Max((this.MaxActive()), (this.GetLimits().Minimum()));
    }

    internal int EffectiveLoadWithSecondary()
    {
        return Math.Max((this.EffectiveLoad()), (this.GetLimits().Preferred()));
    }

    internal int EffectiveLoadWithTertiary()
    {
        return Math.Max((this.EffectiveLoad()), (this.GetLimits().Maximum()));
    }

    internal int PrimaryLimit()
    {
        return this.GetLimits().Minimum();
    }

    internal int SecondaryLimit()
    {
        return this.GetLimits().Preferred();
    }

    internal int TertiaryLimit()
    {
        return this.GetLimits().Maximum();
    }
}
