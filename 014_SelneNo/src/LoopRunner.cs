/*
 * Runs loops that stop early once the shared ScopeExitState reports IsExitingScope. ForRange and
 * ForEachItem check the flag after each action call, so a non-empty loop runs its body at least
 * once. Execute checks before each callback, so it may run the callback zero times.
 */
using System;
using System.Collections.Generic;
using SelneNo.Helpers;

internal sealed class LoopRunner
{
    private readonly ScopeExitState scope;

    public LoopRunner(ScopeExitState scopeState)
    {
        if (scopeState == null)
        {
            throw new ArgumentNullException("For-loop helper object");
        }

        scope = scopeState;
    }

    /// <summary>
    /// The sign of step picks the direction, and both ends are inclusive, so 0 to 1 in steps of
    /// 0.25 yields five values. A step of 0 takes the ascending branch, never advances, and ends
    /// only when the exit flag is set.
    /// </summary>
    public void ForRange(double start, double end, double step, Action<double> action)
    {
        var state = this.scope;
        if (step < 0)
        {
            for (var value = start; value >= end; value += step)
            {
                action(value);
                if (state.IsExitingScope)
                {
                    break;
                }
            }
        }
        else
        {
            for (var value = start; value <= end; value += step)
            {
                action(value);
                if (state.IsExitingScope)
                {
                    break;
                }
            }
        }
    }

    public void ForEachItem<T>(IEnumerable<T> items, Action<T> action)
    {
        // The items are copied into a list first, so the action may change the source collection
        // during the loop.
        foreach (var item in new List<T>(items))
        {
            action(item);
            if (this.scope.IsExitingScope)
            {
                break;
            }
        }
    }

    public void Execute(FrameCallback callback)
    {
        while (!this.scope.IsExitingScope)
        {
            callback();
        }
    }
}
