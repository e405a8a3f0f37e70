using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class IfcRoad4X3 : IfcFacility4X3
  {
    private IfcRoadTypeEnum4X3? predefinedType;

    [EntityAttribute]
    public IfcRoadTypeEnum4X3? PredefinedType
    {
      get => this.predefinedType;
      set => this.predefinedType = value;
    }
  }
}
