namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStairFlightType : Entities.IfcBuiltElementType
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStairFlightTypeEnum? predefinedType;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStairFlightTypeEnum? PredefinedType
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
}
