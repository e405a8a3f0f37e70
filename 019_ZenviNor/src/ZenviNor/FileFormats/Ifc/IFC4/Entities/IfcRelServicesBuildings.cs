using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelServicesBuildings : IfcRelConnects
{
    [IfcAttribute]
    public IfcSystem RelatingSystem { get; set; }
    
    [IfcAttribute]
    [IfcAttributeSelect(SelectType = typeof(IfcSpatialElement))]
	public IfcCollection<IfcSpatialElement> RelatedBuildings { get; set; }
}
