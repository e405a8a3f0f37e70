/// <summary>
/// Holds at most one child for an owner checked at construction and keeps the child's logical
/// parent in step. SetChild ignores the current value, detaches the old child with a default owner
/// and -1, then attaches the new child with the owner and 0.
/// </summary>
internal sealed class ChildSlot<T0, T1> where T0 : class, ZenviNor.FileFormats.GLB.Collections.IChildOf<T1> where T1 : class
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 owner;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private T0 child;
    public ChildSlot(T1 owner)
    {
        ArgumentGuard.allc((object)owner, ResourceStrings2.GetString(-923356508));
        this.owner = owner;
    }
    public T0 GetChild()
    {
        return child;
    }
    public void SetChild(T0 value)
    {
        if ((object)value == (object)child)
        {
            return;
        }
        if ((object)child != null)
        {
            child._SetLogicalParent(default(T1), -1);
        }
        child = default(T0);
        child = value;
        if ((object)child != null)
        {
            child._SetLogicalParent(owner, 0);
        }
    }
}
