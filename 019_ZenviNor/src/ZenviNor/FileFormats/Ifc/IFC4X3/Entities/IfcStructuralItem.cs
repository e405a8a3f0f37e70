namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcStructuralItem : Entities.IfcProduct
{
	private System.Boolean IsRelatingElement(ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelConnectsStructuralActivity relation)
    {
        var				unnamedGroupExpressionVariableA4	=relation;
        if (unnamedGroupExpressionVariableA4.RelatingElement != null)
        {
            return (unnamedGroupExpressionVariableA4.RelatingElement.Equals(this));
        }
        else
        {
            return false;
        }
    }
}
