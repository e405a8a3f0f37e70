/// <summary>
/// Holds insert, delete and other-change flags plus a revision count. The constructor and
/// ResetFlags clear all four, and HasAnyChange looks only at insert and delete.
/// </summary>
internal sealed class ChangeFlags
{
    internal bool hasInserted;
    internal bool hasDeleted;
    internal bool hasOtherChange;
    internal int revisionCount;
    internal ChangeFlags()
    {
        this.ResetFlags();
    }

    internal void ResetFlags()
    {
        this.hasInserted = false;
        this.hasDeleted = false;
        this.hasOtherChange = false;
        this.revisionCount = 0;
    }

    internal bool HasAnyChange()
    {
        return this.hasInserted || this.hasDeleted;
    }
}
