namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStructuralCurveMember : Entities.IfcStructuralMember
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStructuralCurveMemberTypeEnum? predefinedType;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStructuralCurveMemberTypeEnum? PredefinedType
    {
        get
        {
            var				result = this.predefinedType;

			return result;
        }

        set
        {
            this.predefinedType = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDirection axis;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDirection Axis
    {
        get
        {
            var				result = this.axis;

			return result;
        }

        set
        {
            this.axis = value;

        }
    }
}
