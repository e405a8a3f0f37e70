/*
 * Carries an exception together with two related objects and a label, which are fixed at
 * construction. It also has two flags, flagged and completed, that callers set and read; both
 * start false.
 */
using System;

internal sealed class ExceptionHolder
{
    /// <summary>
    /// Its accessors are internal, while completed can be set publicly.
    /// </summary>
    private bool flagged;
    private readonly Exception exception;
    private readonly object primaryValue;
    private readonly object secondaryValue;
    private readonly string label;
    private bool completed;

    internal ExceptionHolder(object primaryValue, object secondaryValue, string label, Exception exception)
    {
        this.primaryValue = primaryValue;
        this.secondaryValue = secondaryValue;
        this.exception = exception;
        this.label = label;
    }

    internal bool IsFlagged()
    {
        return this.flagged;
    }

    internal void SetFlagged(bool value)
    {
        this.flagged = value;
    }

    public Exception GetException()
    {
        return this.exception;
    }

    public object PrimaryValue => this.primaryValue;

    public object SecondaryValue => this.secondaryValue;

    public string GetLabel()
    {
        return this.label;
    }

    public bool IsCompleted()
    {
        return this.completed;
    }

    public void SetCompleted(bool value)
    {
        this.completed = value;
    }
}
