using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelFillsElement in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelFillsElement4X3 : IfcRelConnects4X3 {
private IfcOpeningElement4X3 gemx;
private IfcElement4X3 gemy;

#region Properties

/// <summary>
/// Attribute RelatingOpeningElement
/// </summary>
[EntityAttribute]
        public IfcOpeningElement4X3 RelatingOpeningElement {
            get {
                return gemx;
            }
            set {
                gemx = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedBuildingElement
/// </summary>
[EntityAttribute]
        public IfcElement4X3 RelatedBuildingElement {
            get {
                return gemy;
            }
            set {
                gemy = value;
            }
        }
        #endregion
}
}
