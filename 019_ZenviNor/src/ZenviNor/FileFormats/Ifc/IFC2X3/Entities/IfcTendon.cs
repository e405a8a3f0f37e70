using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.InternalIFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  public class IfcTendon : IfcReinforcingElement
  {
    private IfcTendonTypeEnum? predefinedType;
    private IfcPositiveLengthMeasure nominalDiameter;
    private IfcAreaMeasure crossSectionArea;
    private IfcForceMeasure tensionForce;
    private IfcPressureMeasure preStress;
    private IfcNormalisedRatioMeasure frictionCoefficient;
    private IfcPositiveLengthMeasure anchorageSlip;
    private IfcPositiveLengthMeasure minCurvatureRadius;

    [IfcAttributes]
    public IfcTendonTypeEnum? PredefinedType
    {
      get => this.predefinedType;
      set => this.predefinedType = value;
    }

    [IfcAttributes]
    public IfcPositiveLengthMeasure NominalDiameter
    {
      get => this.nominalDiameter;
      set => this.nominalDiameter = value;
    }

    [IfcAttributes]
    public IfcAreaMeasure CrossSectionArea
    {
      get => this.crossSectionArea;
      set => this.crossSectionArea = value;
    }

    [IfcAttributes]
    public IfcForceMeasure TensionForce
    {
      get => this.tensionForce;
      set => this.tensionForce = value;
    }

    [IfcAttributes]
    public IfcPressureMeasure PreStress
    {
      get => this.preStress;
      set => this.preStress = value;
    }

    [IfcAttributes]
    public IfcNormalisedRatioMeasure FrictionCoefficient
    {
      get => this.frictionCoefficient;
      set => this.frictionCoefficient = value;
    }

    [IfcAttributes]
    public IfcPositiveLengthMeasure AnchorageSlip
    {
      get => this.anchorageSlip;
      set => this.anchorageSlip = value;
    }

    [IfcAttributes]
    public IfcPositiveLengthMeasure MinCurvatureRadius
    {
      get => this.minCurvatureRadius;
      set => this.minCurvatureRadius = value;
    }
  }
}
