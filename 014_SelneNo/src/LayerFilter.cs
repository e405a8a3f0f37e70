using System.Collections.Generic;

/// <summary>
/// The LAYER_FILTER Entity
/// </summary>
[Tag]
internal sealed partial class LayerFilter : EntityWithChildren
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LayerFilter" /> class.
    /// </summary>
    public LayerFilter()
    {
        this.SetStyleRef(ObjectType.LAYER_FILTER);
        // Starts empty so GetLayers is non-null until SetLayers stores something else.
        this.layers = new List<StringProperty>();
    }

    public List<StringProperty> GetLayers()
    {
        return this.layers;
    }

    public void SetLayers(List<StringProperty> value)
    {
        // Stores the given list reference as is, including null, without copying it.
        this.layers = value;
    }

    internal override void Accept(RecordVisitor dest)
    {
        dest.VisitRecord56(this);
    }
}
