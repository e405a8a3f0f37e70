using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
/// <summary>
/// Entity representing IfcRelReferencedInSpatialStructure in the IFC schema.
/// </summary>
[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelReferencedInSpatialStructure4X3 : IfcRelConnects4X3 {
private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpatialReferenceSelect4X3> genn;
private IfcSpatialElement4X3 geno;

#region Properties

/// <summary>
/// Attribute RelatedElements
/// </summary>
[EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpatialReferenceSelect4X3))]         
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcSpatialReferenceSelect4X3> RelatedElements {
            get {
                return genn;
            }
            set {
                genn = value;
            }
        }
        
        
/// <summary>
/// Attribute RelatingStructure
/// </summary>
[EntityAttribute]
        public IfcSpatialElement4X3 RelatingStructure {
            get {
                return geno;
            }
            set {
                geno = value;
            }
        }
        #endregion
}
}
