using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelFlowControlElements in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelFlowControlElements4X3 : IfcRelConnects4X3 {
private IfcCollection<IfcDistributionControlElement4X3> gemz;
private IfcDistributionFlowElement4X3 gena;

#region Properties

/// <summary>
/// Attribute RelatedControlElements
/// </summary>
[EntityAttribute]
        [TypeReference(TargetType = typeof(IfcDistributionControlElement4X3))]         
        public IfcCollection<IfcDistributionControlElement4X3> RelatedControlElements {
            get {
                return gemz;
            }
            set {
                gemz = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatingFlowElement
/// </summary>
[EntityAttribute]
        public IfcDistributionFlowElement4X3 RelatingFlowElement {
            get {
                return gena;
            }
            set {
                gena = value;
            }
        }
        #endregion
}
}
