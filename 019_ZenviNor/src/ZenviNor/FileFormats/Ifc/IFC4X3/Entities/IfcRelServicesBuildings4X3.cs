using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelServicesBuildings in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelServicesBuildings4X3 : IfcRelConnects4X3 {
private IfcSystem4X3 genu;
private IfcCollection<IfcSpatialElement4X3> genv;

#region Properties

/// <summary>
/// Attribute RelatingSystem
/// </summary>
[EntityAttribute]
        public IfcSystem4X3 RelatingSystem {
            get {
                return genu;
            }
            set {
                genu = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedBuildings
/// </summary>
[EntityAttribute]
        [TypeReference(TargetType = typeof(IfcSpatialElement4X3))]         
        public IfcCollection<IfcSpatialElement4X3> RelatedBuildings {
            get {
                return genv;
            }
            set {
                genv = value;
            }
        }
        #endregion
}
}
