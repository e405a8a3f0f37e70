using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public abstract class IfcRoot4X3 : IfcEntityBase, IIfcRelatable, IIfcEntity, IDrawingEntity
  {
    private IfcGloballyUniqueId4X3 globalId;
    private IfcOwnerHistory4X3 ownerHistory;
    private IfcLabel4X3 name;
    private IfcText4X3 description;

    [EntityAttribute]
    public IfcGloballyUniqueId4X3 GlobalId
    {
      get => this.globalId;
      set => this.globalId = value;
    }

    [EntityAttribute]
    public IfcOwnerHistory4X3 OwnerHistory
    {
      get => this.ownerHistory;
      set => this.ownerHistory = value;
    }

    [EntityAttribute]
    public IfcLabel4X3 Name
    {
      get => this.name;
      set => this.name = value;
    }

    [EntityAttribute]
    public IfcText4X3 Description
    {
      get => this.description;
      set => this.description = value;
    }
  }
}
