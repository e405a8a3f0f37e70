using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcTable2X3 : IfcEntityBase
  {
    private string name;
    private IfcCollection<IfcTableRow2X3> rows;

    [EntityAttribute]
    public string Name
    {
      get
      {
        return this.name;
      }
      set => this.name = value;
    }

    [TypeReference(TargetType = typeof (IfcTableRow2X3))]
    [EntityAttribute]
    public IfcCollection<IfcTableRow2X3> Rows
    {
      get
      {
        return this.rows;
      }
      set => this.rows = value;
    }
  }
}
