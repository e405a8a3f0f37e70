using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcReparametrisedCompositeCurveSegment : IfcCompositeCurveSegment
{
    [IfcAttribute]
    public Types.IfcParameterValue ParamLength { get; set; }
}
