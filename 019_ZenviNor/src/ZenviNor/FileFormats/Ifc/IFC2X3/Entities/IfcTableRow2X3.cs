using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcTableRow2X3 : IfcEntityBase
  {
    private IfcCollection<IfcValue2X3> rowCells;
    private bool isHeading;

    [TypeReference(TargetType = typeof (IfcValue2X3))]
    [EntityAttribute]
    public IfcCollection<IfcValue2X3> RowCells
    {
      get
      {
        return this.rowCells;
      }
      set => this.rowCells = value;
    }

    [EntityAttribute]
    public bool IsHeading
    {
      get
      {
        return this.isHeading;
      }
      set => this.isHeading = value;
    }

    private bool IsRowOf(IfcTable2X3 table) => table.Rows.Equals((object) this);
  }
}
