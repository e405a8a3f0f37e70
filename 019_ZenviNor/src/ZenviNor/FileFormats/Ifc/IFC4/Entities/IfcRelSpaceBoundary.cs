using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSpaceBoundary : IfcRelConnects
{
    [IfcAttribute]
    public Types.IfcSpaceBoundarySelect RelatingSpace { get; set; }
    
    [IfcAttribute]
    public IfcElement RelatedBuildingElement { get; set; }
    
    [IfcAttribute]
    public IfcConnectionGeometry ConnectionGeometry { get; set; }
    
    [IfcAttribute]
    public Types.IfcPhysicalOrVirtualEnum? PhysicalOrVirtualBoundary { get; set; }
    
    [IfcAttribute]
    public Types.IfcInternalOrExternalEnum? InternalOrExternalBoundary { get; set; }
}
