/// <summary>
/// Holds a list of CadAttribute items under the CELLMARGIN style reference and sends visitors to
/// VisitRecord119. GetItems hands out the live list, so edits made through it change this
/// container.
/// </summary>
[Tag]
internal sealed class CellMarginContainer : EntityWithChildren {
    private System.Collections.Generic.List<CadAttribute> items;
    public CellMarginContainer() {
        this.SetStyleRef(ObjectType.CELLMARGIN);
        this.items = new System.Collections.Generic.List<CadAttribute>();
    }
    public System.Collections.Generic.List<CadAttribute> GetItems() {
        return this.items;
    }
    public void SetItems(System.Collections.Generic.List<CadAttribute> value) {
        this.items = value;
    }
    internal override void Accept(RecordVisitor visitor) {
        visitor.VisitRecord119(this);
    }
}
