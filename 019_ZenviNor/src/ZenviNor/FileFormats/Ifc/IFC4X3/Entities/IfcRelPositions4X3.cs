using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelPositions in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelPositions4X3 : IfcRelConnects4X3 {
private IfcPositioningElement4X3 genj;
private IfcCollection<IfcProduct4X3> genk;

#region Properties

/// <summary>
/// Attribute RelatingPositioningElement
/// </summary>
[EntityAttribute]
        public IfcPositioningElement4X3 RelatingPositioningElement {
            get {
                return genj;
            }
            set {
                genj = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedProducts
/// </summary>
[EntityAttribute]
        [TypeReference(TargetType = typeof(IfcProduct4X3))]         
        public IfcCollection<IfcProduct4X3> RelatedProducts {
            get {
                return genk;
            }
            set {
                genk = value;
            }
        }
        #endregion
}
}
