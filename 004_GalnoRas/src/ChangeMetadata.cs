using System.Diagnostics;
using GalnoRas.Comparison.Result;

/// <summary>
/// Holds the optional start and end positions and the owner of a change.
/// </summary>
internal sealed class ChangeMetadata : ChangeInfo
{
    /// <summary>
    /// Null positions mean "no position". All three fields start unset.
    /// </summary>
    public ChangeMetadata()
    {
        this.SetStartPosition(null);
        this.SetEndPosition(null);
        this.SetOwner(null);
    }

    public void SetStartPosition(ChangePosition? position)
    {
        this.startPosition = position;
    }

    public ChangePosition? GetStartPosition()
    {
        return this.startPosition;
    }

    public void SetEndPosition(ChangePosition? position)
    {
        this.endPosition = position;
    }

    public ChangePosition? GetEndPosition()
    {
        return this.endPosition;
    }

    public void SetOwner(ChangeOwner owner)
    {
        this.owner = owner;
    }

    public ChangeOwner GetOwner()
    {
        return this.owner;
    }

    /// <summary>
    /// Hidden from the debugger, as are the other fields, so only the accessors show state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChangePosition? startPosition;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChangePosition? endPosition;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChangeOwner owner;
}
