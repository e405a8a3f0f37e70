/// <summary>
/// Seeds a property collection from a StyleScope and reports every later write back to that scope.
/// The constructor copies each non-null scope value, with its important flag, through SetValueAt.
/// The override forwards to the base class and then calls scope.bmnd(index, false).
/// </summary>
internal class SelectionBinder : NamedPropertyCollection
{
    private StyleScope scope;

    public SelectionBinder(StyleScope scope, StyleResolver resolver) : base(resolver)
    {
        // scope must be set before the loop, because the constructor's SetValueAt calls already
        // run the override that uses it.
        this.scope = scope;
        for (int count = resolver.GetPropertyCount(), i = 0; i < count; i++)
        {
            ValueCodeBase value = scope.bmmy(i);
            if (value != null)
            {
                bool important = scope.bmna(i);
                this.SetValueAt(i, value, important);
            }
        }
    }

    public override void SetValueAt(int index, ValueCodeBase value, bool important)
    {
        base.SetValueAt(index, value, important);
        this.scope.bmnd(index, false);
    }
}
