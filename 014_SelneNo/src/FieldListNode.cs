/*
 * Builds a field-list node. The constructor sets the FIELDLIST object type, registers one Cad090
 * IntProperty column through ColumnFactory and starts an empty, unregistered list of
 * StringProperty fields. __nd0648ff5de115ffec6462e08 dispatches to VisitRecord42.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class FieldListNode : EntityWithChildren
{
  public FieldListNode()
  {
    this.SetStyleRef(ObjectType.FIELDLIST);
    this.ownerSlot = (IntProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject) this, StringDecoder.DecodeString(312963283));
    this.fields = new List<StringProperty>();
  }

  public List<StringProperty> GetFields() => this.fields;

  public void SetFields(List<StringProperty> value) => this.fields = value;

  public IntProperty GetOwnerSlot() => this.ownerSlot;

  public void SetOwnerSlot(IntProperty value) => this.ownerSlot = value;

  internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor) => visitor.VisitRecord42(this);
}
