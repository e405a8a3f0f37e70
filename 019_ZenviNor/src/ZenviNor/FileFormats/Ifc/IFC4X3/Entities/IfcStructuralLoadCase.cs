namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStructuralLoadCase : Entities.IfcStructuralLoadGroup
{
    private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRatioMeasure> selfWeightCoefficients;
    [IfcParameterAttribute]
    [IfcParameterTypeAttribute(ParameterType=typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRatioMeasure))]
    public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcRatioMeasure> SelfWeightCoefficients
    {
        get
        {
            var				result = this.selfWeightCoefficients;

			return result;
        }

        set
        {
            this.selfWeightCoefficients = value;

        }
    }
}
