using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcReinforcingMeshType4 : IfcReinforcingElementType4
{
    private IfcReinforcingMeshTypeEnum4? predefinedType;

    [EntityAttribute]
    public IfcReinforcingMeshTypeEnum4? PredefinedType
    {
        get
        {
            return this.predefinedType;
        }
        set
        {
            this.predefinedType = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 meshLength;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 MeshLength
    {
        get
        {
            return this.meshLength;
        }
        set
        {
            this.meshLength = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 meshWidth;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 MeshWidth
    {
        get
        {
            return this.meshWidth;
        }
        set
        {
            this.meshWidth = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 longitudinalBarNominalDiameter;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 LongitudinalBarNominalDiameter
    {
        get
        {
            return this.longitudinalBarNominalDiameter;
        }
        set
        {
            this.longitudinalBarNominalDiameter = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 transverseBarNominalDiameter;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 TransverseBarNominalDiameter
    {
        get
        {
            return this.transverseBarNominalDiameter;
        }
        set
        {
            this.transverseBarNominalDiameter = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure4 longitudinalBarCrossSectionArea;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure4 LongitudinalBarCrossSectionArea
    {
        get
        {
            return this.longitudinalBarCrossSectionArea;
        }
        set
        {
            this.longitudinalBarCrossSectionArea = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure4 transverseBarCrossSectionArea;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAreaMeasure4 TransverseBarCrossSectionArea
    {
        get
        {
            return this.transverseBarCrossSectionArea;
        }
        set
        {
            this.transverseBarCrossSectionArea = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 longitudinalBarSpacing;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 LongitudinalBarSpacing
    {
        get
        {
            return this.longitudinalBarSpacing;
        }
        set
        {
            this.longitudinalBarSpacing = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 transverseBarSpacing;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 TransverseBarSpacing
    {
        get
        {
            return this.transverseBarSpacing;
        }
        set
        {
            this.transverseBarSpacing = value;
        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 bendingShapeCode;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 BendingShapeCode
    {
        get
        {
            return this.bendingShapeCode;
        }
        set
        {
            this.bendingShapeCode = value;
        }
    }

    private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBendingParameterSelect4> bendingParameters;

    [EntityAttribute]
    [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBendingParameterSelect4))]
    public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBendingParameterSelect4> BendingParameters
    {
        get
        {
            return this.bendingParameters;
        }
        set
        {
            this.bendingParameters = value;
        }
    }
}
