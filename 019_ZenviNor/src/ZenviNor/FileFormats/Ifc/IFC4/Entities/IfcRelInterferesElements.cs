using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelInterferesElements : IfcRelConnects
{
    [IfcAttribute]
    public IfcElement RelatingElement { get; set; }
    
    [IfcAttribute]
    public IfcElement RelatedElement { get; set; }
    
    [IfcAttribute]
    public IfcConnectionGeometry InterferenceGeometry { get; set; }
    
    [IfcAttribute]
    public Types.IfcIdentifier InterferenceType { get; set; }
    
    [IfcAttribute]
    public bool? ImpliedOrder { get; set; }
}
