using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// The IfcReinforcingMeshType defines the common attributes for each occurrence of reinforcing mesh. It is used for construction of such mesh in situ or as part of precast components.
/// HISTORY  Added in IFC4.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcReinforcingMeshType : IfcReinforcingElementType
{
    /// <summary>
    /// PredefinedType
    /// Identifier for predefined types according to this schema definition.
    /// </summary>
    [LateBoundElement()]
    public IfcReinforcingMeshTypeEnum? PredefinedType
    {
        get
        {
            return predefinedType;
        }
        set
        {
            predefinedType = value;
        }
    }
    /// <summary>
    /// MeshLength
    /// Mesh length.
    /// </summary>
    [LateBoundElement()]
    public IfcPositiveLengthMeasure MeshLength
    {
        get
        {
            return meshLength;
        }
        set
        {
            meshLength = value;
        }
    }
    /// <summary>
    /// MeshWidth
    /// Width of mesh element across axis.
    /// </summary>
    [LateBoundElement()]
    public IfcPositiveLengthMeasure MeshWidth
    {
        get
        {
            return meshWidth;
        }
        set
        {
            meshWidth = value;
        }
    }
    /// <summary>
    /// LongitudinalBarNominalDiameter
    /// Nominal diameter of longitudinal bar.
    /// </summary>
    [LateBoundElement()]
    public IfcPositiveLengthMeasure LongitudinalBarNominalDiameter
    {
        get
        {
            return longitudinalBarNominalDiameter;
        }
        set
        {
            longitudinalBarNominalDiameter = value;
        }
    }
    /// <summary>
    /// TransverseBarNominalDiameter
    /// Nominal diameter of transverse bar.
    /// </summary>
    [LateBoundElement()]
    public IfcPositiveLengthMeasure TransverseBarNominalDiameter
    {
        get
        {
            return transverseBarNominalDiameter;
        }
        set
        {
            transverseBarNominalDiameter = value;
        }
    }
    /// <summary>
    /// LongitudinalBarCrossSectionArea
    /// Area of longitudinal cross section.
    /// </summary>
    [LateBoundElement()]
    public IfcAreaMeasure LongitudinalBarCrossSectionArea
    {
        get
        {
            return longitudinalBarCrossSectionArea;
        }
        set
        {
            longitudinalBarCrossSectionArea = value;
        }
    }
    /// <summary>
    /// TransverseBarCrossSectionArea
    /// Area of transverse cross section.
    /// </summary>
    [LateBoundElement()]
    public IfcAreaMeasure TransverseBarCrossSectionArea
    {
        get
        {
            return transverseBarCrossSectionArea;
        }
        set
        {
            transverseBarCrossSectionArea = value;
        }
    }
    /// <summary>
    /// LongitudinalBarSpacing
    /// Spacing of longitudinal reinforcing bars.
    /// </summary>
    [LateBoundElement()]
    public IfcPositiveLengthMeasure LongitudinalBarSpacing
    {
        get
        {
            return longitudinalBarSpacing;
        }
        set
        {
            longitudinalBarSpacing = value;
        }
    }
    /// <summary>
    /// TransverseBarSpacing
    /// Spacing of transverse reinforcing bars.
    /// </summary>
    [LateBoundElement()]
    public IfcPositiveLengthMeasure TransverseBarSpacing
    {
        get
        {
            return transverseBarSpacing;
        }
        set
        {
            transverseBarSpacing = value;
        }
    }
    /// <summary>
    /// BendingShapeCode
    /// Alphanumerical code specifying the reinforcement bending parameters. Refer to Bending shape code, table 3 from DIN 1045-1 or equivalent standard in other nations. The value is given as a string without the indicating character A, e.g. "1" for type A1.
    /// </summary>
    [LateBoundElement()]
    public IfcLabel BendingShapeCode
    {
        get
        {
            return bendingShapeCode;
        }
        set
        {
            bendingShapeCode = value;
        }
    }
    /// <summary>
    /// BendingParameters
    /// Details of bending parameter.
    /// </summary>
    [LateBoundElement()]
    [AttrType(ItemType = typeof(IfcBendingParameterSelect))]
    public IfcCollection<IfcBendingParameterSelect> BendingParameters
    {
        get
        {
            return bendingParameters;
        }
        set
        {
            bendingParameters = value;
        }
    }
    private IfcReinforcingMeshTypeEnum? predefinedType;
    private IfcPositiveLengthMeasure meshLength;
    private IfcPositiveLengthMeasure meshWidth;
    private IfcPositiveLengthMeasure longitudinalBarNominalDiameter;
    private IfcPositiveLengthMeasure transverseBarNominalDiameter;
    private IfcAreaMeasure longitudinalBarCrossSectionArea;
    private IfcAreaMeasure transverseBarCrossSectionArea;
    private IfcPositiveLengthMeasure longitudinalBarSpacing;
    private IfcPositiveLengthMeasure transverseBarSpacing;
    private IfcLabel bendingShapeCode;
    private IfcCollection<IfcBendingParameterSelect> bendingParameters;
}

}
