using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public abstract class IfcSweptSurface2X3 : IfcSurface2X3
  {
    private IfcProfileDef2X3 sweptCurve;
    private IfcAxis2Placement3D2X3 position;

    [EntityAttribute]
    public IfcProfileDef2X3 SweptCurve
    {
      get
      {
        return this.sweptCurve;
      }
      set => this.sweptCurve = value;
    }

    [EntityAttribute]
    public IfcAxis2Placement3D2X3 Position
    {
      get
      {
        return this.position;
      }
      set => this.position = value;
    }
  }
}
