using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelVoidsElement : IfcRelDecomposes
{
    [IfcAttribute]
    public IfcElement RelatingBuildingElement { get; set; }
    
    [IfcAttribute]
    public IfcFeatureElementSubtraction RelatedOpeningElement { get; set; }
}
