using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSystem2X3 : IfcGroup2X3
  {
    private bool IsRelatingSystemOf(IfcRelServicesBuildings2X3 relation)
    {
      return (object) relation.RelatingSystem != null && relation.RelatingSystem.Equals((object) this);
    }
  }
}
