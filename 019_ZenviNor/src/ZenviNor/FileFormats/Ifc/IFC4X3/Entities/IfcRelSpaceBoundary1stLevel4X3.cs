using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelSpaceBoundary1stLevel in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSpaceBoundary1stLevel4X3 : IfcRelSpaceBoundary4X3 {
private IfcRelSpaceBoundary1stLevel4X3 genw;

#region Properties

/// <summary>
/// Attribute ParentBoundary
/// </summary>
[EntityAttribute]
        public IfcRelSpaceBoundary1stLevel4X3 ParentBoundary {
            get {
                return genw;
            }
            set {
                genw = value;
            }
        }
        #endregion

        #region Function implementations
private bool IsParentBoundarySelf(IfcRelSpaceBoundary1stLevel4X3 SELF)
{
  return (SELF.ParentBoundary) != null && (SELF.ParentBoundary.Equals(this));
}
        
#endregion
}
}
