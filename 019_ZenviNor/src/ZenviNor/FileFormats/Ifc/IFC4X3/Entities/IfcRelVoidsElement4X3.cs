using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelVoidsElement in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelVoidsElement4X3 : IfcRelDecomposes4X3 {
private IfcElement4X3 geof;
private IfcFeatureElementSubtraction4X3 geog;

#region Properties

/// <summary>
/// Attribute RelatingBuildingElement
/// </summary>
[EntityAttribute]
        public IfcElement4X3 RelatingBuildingElement {
            get {
                return geof;
            }
            set {
                geof = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedOpeningElement
/// </summary>
[EntityAttribute]
        public IfcFeatureElementSubtraction4X3 RelatedOpeningElement {
            get {
                return geog;
            }
            set {
                geog = value;
            }
        }
        #endregion
}
}
