/*
 * Wraps a CodedValue and exposes a flag and a list of OptionKind items.
 */
using System.Collections.Generic;

internal sealed partial class ItemSet2 : TypedWrapper
{
    private readonly bool flagged;
    
    private readonly List<OptionKind> items;
    
    internal static ItemSet2 Create(CodedValue a)
    {
        ItemSet2 b = new ItemSet2(a);
        return b;
    }
    
    public IList<OptionKind> GetItems()
    {
        // Returns a read-only view, so callers cannot change the list.
        IList<OptionKind> a = items.AsReadOnly();
        return a;
    }
    
    public bool IsFlagged()
    {
        bool a = flagged;
        return a;
    }
}
