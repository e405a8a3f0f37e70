namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcStructuralActivity : Entities.IfcProduct
{
    private IfcStructuralLoad appliedLoad;
    [IfcParameterAttribute]
    public IfcStructuralLoad AppliedLoad
    {
        get
        {
            var				result = this.appliedLoad;

			return result;
        }

        set
        {
            this.appliedLoad = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcGlobalOrLocalEnum? globalOrLocal;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcGlobalOrLocalEnum? GlobalOrLocal
    {
        get
        {
            var				result = this.globalOrLocal;

			return result;
        }

        set
        {
            this.globalOrLocal = value;

        }
    }
    private System.Boolean IsRelatedStructuralActivity(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelConnectsStructuralActivity relation)
    {
        var				unnamedGroupExpressionVariableA2	=relation;
        if (unnamedGroupExpressionVariableA2.RelatedStructuralActivity != null)
        {
            return (unnamedGroupExpressionVariableA2.RelatedStructuralActivity.Equals(this));
        }
        else
        {
            return false;
        }
    }
}
