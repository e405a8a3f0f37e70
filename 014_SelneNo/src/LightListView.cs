/*
 * A record node whose constructor sets its style reference and sets up two integer properties and
 * two empty string-property lists, all exposed as get/set pairs. The visitor hook passes the node
 * to VisitRecord55.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class LightListView : EntityWithChildren
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LightListView"/> class.
    /// </summary>
    public LightListView() : base()
    {
        SetStyleRef(ObjectType.LIGHTLIST);
        // Both palettes start as separate IntProperty objects with the same group code, Cad090.
        this.primaryPalette = new IntProperty(CadGroupCode.Cad090);
        this.secondaryPalette = new IntProperty(CadGroupCode.Cad090);
        // The lists start empty rather than null. The setters store whatever they are given,
        // including null, and the getters return the live lists.
        this.selectedItems = new List<StringProperty>();
        this.pendingItems = new List<StringProperty>();
    }

    public IntProperty GetPrimaryPalette() => primaryPalette;
    public void SetPrimaryPalette(IntProperty value) => primaryPalette = value;

    public IntProperty GetSecondaryPalette() => secondaryPalette;
    public void SetSecondaryPalette(IntProperty value) => secondaryPalette = value;

    public List<StringProperty> GetSelectedItems() => selectedItems;
    public void SetSelectedItems(List<StringProperty> value) => selectedItems = value;

    public List<StringProperty> GetPendingItems() => pendingItems;
    public void SetPendingItems(List<StringProperty> value) => pendingItems = value;

    /// <summary>
    /// Calls visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor) => visitor.VisitRecord55(this);
}
