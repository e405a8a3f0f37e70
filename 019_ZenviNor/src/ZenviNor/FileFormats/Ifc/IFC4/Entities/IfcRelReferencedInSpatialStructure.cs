using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelReferencedInSpatialStructure : IfcRelConnects
{
    [IfcAttribute]
    [IfcAttributeSelect(SelectType = typeof(IfcProduct))]
	public IfcCollection<IfcProduct> RelatedElements { get; set; }
    
    [IfcAttribute]
    public IfcSpatialElement RelatingStructure { get; set; }
}
