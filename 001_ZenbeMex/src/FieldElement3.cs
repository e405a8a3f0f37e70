/// <summary>
/// Holds an owner, a list of filter settings and an input set. Clone shares the owner but gives the
/// copy its own input set and a list of per-item clones, so edits to the copy's items do not reach
/// the original.
/// </summary>
internal sealed class FieldElement3
{
    private ShapeMargin owner;
    private System.Collections.Generic.List<FilterSettings> items = new System.Collections.Generic.List<FilterSettings>();
    private InputSet state = new InputSet();
    public FieldElement3()
    {
    }

    internal void AddItem(FilterSettings item)
    {
        // Null items are ignored without error.
        if (item == null)
        {
            return;
        }
        items.Add(item);
    }

    internal FieldElement3 Clone()
    {
        FieldElement3 copy = (FieldElement3)MemberwiseClone();
        copy.state = state.Clone();
        if (copy.items != null)
        {
            copy.items = new System.Collections.Generic.List<FilterSettings>();
            foreach (FilterSettings item in items)
            {
                copy.items.Add(item.Clone());
            }
        }
        return copy;
    }

    internal ShapeMargin GetOwner() => owner;

    internal void SetOwner(ShapeMargin value)
    {
        owner = value;
    }

    internal InputSet GetState() => state;

    /// <summary>
    /// Returns the live list, so callers edit this element's items directly.
    /// </summary>
    internal System.Collections.Generic.IList<FilterSettings> GetItems() => items;
}
