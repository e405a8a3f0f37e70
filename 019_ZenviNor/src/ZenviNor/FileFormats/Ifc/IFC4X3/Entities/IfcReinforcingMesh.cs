using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
///<summary>
/// A reinforcing mesh is a gridlike arrangement of widely spaced bars or cables that are welded or otherwise fastened together at their intersections. Reinforcing meshes are sometimes erected in a sheet form. Therefore they can be bent and cut to a certain extent during installation. A reinforcing mesh can be used for steel reinforcement in concrete sheets, such as floors or walls, for surface treatment, or for multidimensional reinforcement in concrete constructions, like in prefabricated elements. 
/// NOTE   German steel classification: BSt 420 M is typical for reinforcing mesh, see applicable national standards for definitions for this classification.
/// HISTORY  New entity in IFC4
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcReinforcingMesh : IfcReinforcingElement
{
    /// <summary>
    /// MeshLength
    /// Mesh length along axis.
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
    /// Longitudinal  bar diameter.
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
    /// Transverse bar diameter.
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
    /// Steel cross section of longitudinal wire.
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
    /// Steel cross section of transverse wire.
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
    /// Distance between longitudinal bars.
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
    /// Distance between transverse bars.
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
    /// PredefinedType
    /// Identifier for predefined types according to this schema definition. If the attribute value is not provided or if it is set to USERDEFINED then further information is given within the attribute "ObjectType".  
    /// NOTE: German steel mesh classification: BSt 420 M has normally informal character. Please see extended information in the corresponding national provisions and instructions.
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
    private IfcPositiveLengthMeasure meshLength;
    private IfcPositiveLengthMeasure meshWidth;
    private IfcPositiveLengthMeasure longitudinalBarNominalDiameter;
    private IfcPositiveLengthMeasure transverseBarNominalDiameter;
    private IfcAreaMeasure longitudinalBarCrossSectionArea;
    private IfcAreaMeasure transverseBarCrossSectionArea;
    private IfcPositiveLengthMeasure longitudinalBarSpacing;
    private IfcPositiveLengthMeasure transverseBarSpacing;
    private IfcReinforcingMeshTypeEnum? predefinedType;
}

}
