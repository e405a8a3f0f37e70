/// <summary>
/// A CAD object typed as a block flip action that holds a list of child objects, which starts
/// empty. The list is handed out by reference, and SetItems4 replaces it with whatever is passed.
/// Visitors are dispatched to VisitEntity23.
/// </summary>
[LabelAttribute]
internal sealed class BlockFlipState : ItemContainerBase {
    private System.Collections.Generic.List<CadObjectBase> items;

    public BlockFlipState() {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKFLIPACTION);
        items = new System.Collections.Generic.List<CadObjectBase>();
    }

    public System.Collections.Generic.List<CadObjectBase> GetItems4() {
        return items;
    }

    public void SetItems4(System.Collections.Generic.List<CadObjectBase> value) {
        items = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor) {
        visitor.VisitEntity23(this);
    }
}
