/*
 * Gives derived layout nodes a count fixed at construction, a step of 1, and a maximum length
 * equal to aqhs().bahz() but never above 13050.
 */
using System;
using System.Web;
using System.Web.UI;

internal abstract class LimitedSequence : LayoutNode11
{
    private readonly int count;

    internal LimitedSequence(int count)
    {
        this.count = count;
    }

    internal override int Count
    {
        get
        {
            return count;
        }
    }

    internal override int Step
    {
        get
        {
            return 1;
        }
    }

    internal override int MaxLength
    {
        get
        {
            return System.Math.Min(aqhs().bahz(), 13050);
        }
    }
}
