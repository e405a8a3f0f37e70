using System.Collections.Generic;

/// <summary>
/// Represents a table geometry object.
/// </summary>
[TagAttribute]
internal sealed class GeometryTable : EntityWithChildren
{
    private List<ValueDescriptorBase> entries;

    /// <summary>
    /// Initializes a new instance of the <see cref="GeometryTable"/> class.
    /// </summary>
    public GeometryTable()
    {
        // Sets the style reference before the entries list is created.
        SetStyleRef(ObjectType.TABLEGEOMETRY);
        entries = new List<ValueDescriptorBase>();
    }

    /// <summary>
    /// Gets the entries.
    /// </summary>
    /// <returns>The entries.</returns>
    public List<ValueDescriptorBase> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Sets the entries.
    /// </summary>
    /// <param name="value">The entries.</param>
    public void SetEntries(List<ValueDescriptorBase> value)
    {
        // Keeps the given reference without a null check or a copy.
        entries = value;
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord31(this);
    }
}
