namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcStructuralLoad : IfcEntityBase
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel name;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel Name
    {
        get
        {
            var				result = this.name;

			return result;
        }

        set
        {
            this.name = value;

        }
    }
}
