namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStairFlight : Entities.IfcBuiltElement
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger numberOfRisers;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger NumberOfRisers
    {
        get
        {
            var				result = this.numberOfRisers;

			return result;
        }

        set
        {
            this.numberOfRisers = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger numberOfTreads;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInteger NumberOfTreads
    {
        get
        {
            var				result = this.numberOfTreads;

			return result;
        }

        set
        {
            this.numberOfTreads = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure riserHeight;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure RiserHeight
    {
        get
        {
            var				result = this.riserHeight;

			return result;
        }

        set
        {
            this.riserHeight = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure treadLength;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPositiveLengthMeasure TreadLength
    {
        get
        {
            var				result = this.treadLength;

			return result;
        }

        set
        {
            this.treadLength = value;

        }
    }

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
