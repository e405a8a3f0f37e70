using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
  /// <summary>
  /// Entity <b>IfcSystem</b> SUBTYPE OF IfcGroup;
  /// </summary>
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcSystem4 : IfcGroup4
  {

    #region Inverse Property Finder Methods

    /// <summary>
    /// REFERENCE FROM IfcRelServicesBuildings(RelatingSystem);
    /// </summary>
    /// <returns></returns>
    private bool Ref3(IfcRelServicesBuildings4 self)
    {
      return self.RelatingSystem != null && self.RelatingSystem.Equals(this);
    }

    #endregion
  }
}
