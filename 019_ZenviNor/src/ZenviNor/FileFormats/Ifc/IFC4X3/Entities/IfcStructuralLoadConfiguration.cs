namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStructuralLoadConfiguration : Entities.IfcStructuralLoad
{
    private IfcCollection<IfcStructuralLoadOrResult> values;
    [IfcParameterAttribute]
    [IfcParameterTypeAttribute(ParameterType=typeof(IfcStructuralLoadOrResult))]
    public IfcCollection<IfcStructuralLoadOrResult> Values
    {
        get
        {
            var				result = this.values;

			return result;
        }

        set
        {
            this.values = value;

        }
    }

    private IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure> locations;
    [IfcParameterAttribute]
    [IfcParameterTypeAttribute(ParameterType=typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure))]
    public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure> Locations
    {
        get
        {
            var				result = this.locations;

			return result;
        }

        set
        {
            this.locations = value;

        }
    }
}
