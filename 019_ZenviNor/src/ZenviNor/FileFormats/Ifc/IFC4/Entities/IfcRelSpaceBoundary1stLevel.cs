using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRelSpaceBoundary1stLevel : IfcRelSpaceBoundary
{
    [IfcAttribute]
    public IfcRelSpaceBoundary1stLevel ParentBoundary { get; set; }
    
    private bool ParentBoundaryDescentFromRelConnects(IfcRelSpaceBoundary1stLevel value)
    {
        return value.ParentBoundary != null && value.ParentBoundary.Equals(this);
    }
}
