namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStructuralCurveAction : Entities.IfcStructuralAction
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectedOrTrueLengthEnum? projectedOrTrue;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectedOrTrueLengthEnum? ProjectedOrTrue
    {
        get
        {
            var				result = this.projectedOrTrue;

			return result;
        }

        set
        {
            this.projectedOrTrue = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStructuralCurveActivityTypeEnum? predefinedType;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcStructuralCurveActivityTypeEnum? PredefinedType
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
