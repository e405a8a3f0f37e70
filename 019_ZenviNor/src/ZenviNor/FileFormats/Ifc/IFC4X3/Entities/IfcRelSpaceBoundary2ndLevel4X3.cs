using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelSpaceBoundary2ndLevel in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSpaceBoundary2ndLevel4X3 : IfcRelSpaceBoundary1stLevel4X3 {
private IfcRelSpaceBoundary2ndLevel4X3 geny;

#region Properties

/// <summary>
/// Attribute CorrespondingBoundary
/// </summary>
[EntityAttribute]
        public IfcRelSpaceBoundary2ndLevel4X3 CorrespondingBoundary {
            get {
                return geny;
            }
            set {
                geny = value;
            }
        }
        #endregion

        #region Function implementations
private bool IsCorrespondingBoundarySelf(IfcRelSpaceBoundary2ndLevel4X3 SELF)
{
  return (SELF.CorrespondingBoundary) != null && (SELF.CorrespondingBoundary.Equals(this));
}
        
#endregion
}
}
