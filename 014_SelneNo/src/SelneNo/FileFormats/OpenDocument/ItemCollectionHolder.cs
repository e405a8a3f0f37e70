/*
 * Holds a list of value descriptors and two string source columns for an object tagged with the
 * BLOCKROTATIONPARAMETER style reference. The constructor sets the style reference, starts an
 * empty list and creates both columns. Accept hands the holder to the record visitor's Visit
 * overload.
 */
using System.Collections.Generic;

#nullable disable
namespace SelneNo.FileFormats.OpenDocument
{
  [Tag]
  internal sealed partial class ItemCollectionHolder : MarkerShapeBase
  {
    private System.Collections.Generic.List<ValueDescriptorBase> items;

    public ItemCollectionHolder()
    {
      this.SetStyleRef(ObjectType.BLOCKROTATIONPARAMETER);
      this.items = new System.Collections.Generic.List<ValueDescriptorBase>();
      // Both source columns are created and registered on this object with the same decoded name;
      // only the group code, Cad305 or Cad306, differs.
      this.primarySource = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad305, (DxfObject) this, StringDecoder.DecodeString(312961807));
      this.secondarySource = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad306, (DxfObject) this, StringDecoder.DecodeString(312961807));
    }

    public System.Collections.Generic.List<ValueDescriptorBase> GetItems() => this.items;

    /// <summary>
    /// The list reference is stored as given, so a caller that keeps it and later changes it alters
    /// what GetItems returns.
    /// </summary>
    public void SetItems(System.Collections.Generic.List<ValueDescriptorBase> value) => this.items = value;

    public StringProperty GetPrimarySource() => this.primarySource;

    public void SetPrimarySource(StringProperty value) => this.primarySource = value;

    public StringProperty GetSecondarySource() => this.secondarySource;

    public void SetSecondarySource(StringProperty value) => this.secondarySource = value;

    /// <summary>
    /// The overload of Visit is chosen by this static type, so each record kind reaches its own
    /// visitor method.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
