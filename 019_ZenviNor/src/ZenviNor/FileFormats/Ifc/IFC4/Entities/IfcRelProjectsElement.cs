using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelProjectsElement : IfcRelDecomposes
{
    [IfcAttribute]
    public IfcElement RelatingElement { get; set; }
    
    [IfcAttribute]
    public IfcFeatureElementAddition RelatedFeatureElement { get; set; }
}
