using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelNests : IfcRelDecomposes
{
    [IfcAttribute]
    public IfcObjectDefinition RelatingObject { get; set; }
    
    [IfcAttribute]
    [IfcAttributeSelect(SelectType = typeof(IfcObjectDefinition))]
	public IfcCollection<IfcObjectDefinition> RelatedObjects { get; set; }
}
