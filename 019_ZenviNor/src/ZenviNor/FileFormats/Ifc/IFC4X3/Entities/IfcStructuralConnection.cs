namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcStructuralConnection : Entities.IfcStructuralItem
{
    private IfcBoundaryCondition appliedCondition;
    [IfcParameterAttribute]
    public IfcBoundaryCondition AppliedCondition
    {
        get
        {
            var				result = this.appliedCondition;

			return result;
        }

        set
        {
            this.appliedCondition = value;

        }
    }
    private System.Boolean IsRelatedStructuralConnection(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelConnectsStructuralMember relation)
    {
        var				unnamedGroupExpressionVariableA3	=relation;
        if (unnamedGroupExpressionVariableA3.RelatedStructuralConnection != null)
        {
            return (unnamedGroupExpressionVariableA3.RelatedStructuralConnection.Equals(this));
        }
        else
        {
            return false;
        }
    }
}
