using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSequence : IfcRelConnects
{
    [IfcAttribute]
    public IfcProcess RelatingProcess { get; set; }
    
    [IfcAttribute]
    public IfcProcess RelatedProcess { get; set; }
    
    [IfcAttribute]
    public IfcLagTime TimeLag { get; set; }
    
    [IfcAttribute]
    public Types.IfcSequenceEnum? SequenceType { get; set; }
    
    [IfcAttribute]
    public Types.IfcLabel UserDefinedSequenceType { get; set; }
}
