/*
 * Defines a CAD entity of the block grip location component type. The constructor registers two
 * attribute codes under the same string-table name, and visitors are sent to VisitEntity94.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class BlockGripLocationEntity : PathListOwner {
  public BlockGripLocationEntity() {
    SetObjectType(CadConsts.CadObjectTypeName.BLOCKGRIPLOCATIONCOMPONENT);
    CadAttributeFactory.RegisterAttribute(CadEntityAttribute.Cad091, (CadDocumentBase) this, StringTable.GetString(1522675965));
    CadAttributeFactory.RegisterAttribute(CadEntityAttribute.Cad300, (CadDocumentBase) this, StringTable.GetString(1522675965));
  }

  internal override void AcceptPrimary(CadEntityVisitor visitor) {
    visitor.VisitEntity94(this);
  }
}
