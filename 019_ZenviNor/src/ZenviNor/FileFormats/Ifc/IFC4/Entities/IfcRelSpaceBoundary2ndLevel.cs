using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSpaceBoundary2ndLevel : IfcRelSpaceBoundary1stLevel
{
    [IfcAttribute]
    public IfcRelSpaceBoundary2ndLevel CorrespondingBoundary { get; set; }
    
    private bool CorrespondingBoundaryLeafCorrespondence(IfcRelSpaceBoundary2ndLevel value)
    {
        return value.CorrespondingBoundary != null && value.CorrespondingBoundary.Equals(this);
    }
}
