/*
 * Answers count questions about a ValueStack by comparing its GetCount result with a threshold,
 * where HasAny means at least one.
 */
using System;

internal sealed class CountChecker
{
    private ValueStack stack;

    public CountChecker(ValueStack a)
    {
        stack = a;
    }

    public Boolean HasAny()
    {
        return stack.GetCount() > 0;
    }

    public Boolean HasAtLeastTwo()
    {
        return this.HasAtLeast(2);
    }

    public Boolean HasAtLeast(Int32 a)
    {
        return stack.GetCount() >= a;
    }
}
