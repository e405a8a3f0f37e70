/// <summary>
/// Holds a required fcr parent, an int level and three collections: children, attachments and
/// annotations. The constructor throws ArgumentNullException for a null parent, copies the children
/// into a new list, and starts attachments and annotations as empty lists. The setters store
/// whatever they are given, null included.
/// </summary>
internal sealed class LayoutContext2 {
    private fcr parent;
    private int level;
    private System.Collections.Generic.IList<ItemView> children;
    private System.Collections.Generic.ICollection<ItemView> attachments;
    private System.Collections.Generic.ICollection<ubh> annotations;
    public LayoutContext2(fcr parent, int level = 0, System.Collections.Generic.IEnumerable<ItemView> children = null) {
        SetParent(parent ?? throw new System.ArgumentNullException(StringTable.cgza(1246911831)));
        SetLevel(level);
        // ToList takes a snapshot, so later changes to the caller's sequence are not seen; null
        // children give an empty list rather than null.
        SetChildren(children != null ? System.Linq.Enumerable.ToList(children) : new System.Collections.Generic.List<ItemView>());
        SetAttachments(new System.Collections.Generic.List<ItemView>());
        SetAnnotations(new System.Collections.Generic.List<ubh>());
    }
    public fcr GetParent() {
        return parent;
    }
    public void SetParent(fcr value) {
        parent = value;
    }
    public int GetLevel() {
        return level;
    }
    public void SetLevel(int value) {
        level = value;
    }
    public System.Collections.Generic.IList<ItemView> GetChildren() {
        return children;
    }
    public void SetChildren(System.Collections.Generic.IList<ItemView> value) {
        children = value;
    }
    public System.Collections.Generic.ICollection<ItemView> GetAttachments() {
        return attachments;
    }
    public void SetAttachments(System.Collections.Generic.ICollection<ItemView> value) {
        attachments = value;
    }
    public System.Collections.Generic.ICollection<ubh> GetAnnotations() {
        return annotations;
    }
    public void SetAnnotations(System.Collections.Generic.ICollection<ubh> value) {
        annotations = value;
    }
    /// <summary>
    /// True only when all three collections are empty; a null stored by a setter makes
    /// Enumerable.Any throw ArgumentNullException.
    /// </summary>
    public bool IsEmpty() {
        return !System.Linq.Enumerable.Any(GetChildren()) && !System.Linq.Enumerable.Any(GetAttachments()) && !System.Linq.Enumerable.Any(GetAnnotations());
    }
}
