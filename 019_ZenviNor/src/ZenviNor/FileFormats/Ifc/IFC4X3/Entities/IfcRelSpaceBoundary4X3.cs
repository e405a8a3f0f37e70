using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelSpaceBoundary in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSpaceBoundary4X3 : IfcRelConnects4X3 {
private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpaceBoundarySelect4X3 geoa;
private IfcElement4X3 geob;
private IfcConnectionGeometry4X3 geoc;
private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPhysicalOrVirtualEnum4X3> geod;
private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInternalOrExternalEnum4X3> geoe;

#region Properties

/// <summary>
/// Attribute RelatingSpace
/// </summary>
[EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpaceBoundarySelect4X3 RelatingSpace {
            get {
                return geoa;
            }
            set {
                geoa = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatedBuildingElement
/// </summary>
[EntityAttribute]
        public IfcElement4X3 RelatedBuildingElement {
            get {
                return geob;
            }
            set {
                geob = value;
            }
        }
        
        
/// <summary>
/// Attribute ConnectionGeometry
/// </summary>
[EntityAttribute]
        public IfcConnectionGeometry4X3 ConnectionGeometry {
            get {
                return geoc;
            }
            set {
                geoc = value;
            }
        }
        
        
/// <summary>
/// Attribute PhysicalOrVirtualBoundary
/// </summary>
[EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPhysicalOrVirtualEnum4X3> PhysicalOrVirtualBoundary {
            get {
                return geod;
            }
            set {
                geod = value;
            }
        }
        
        
/// <summary>
/// Attribute InternalOrExternalBoundary
/// </summary>
[EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInternalOrExternalEnum4X3> InternalOrExternalBoundary {
            get {
                return geoe;
            }
            set {
                geoe = value;
            }
        }
        #endregion
}
}
