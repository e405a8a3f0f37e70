namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSectionReinforcementProperties Class
/// </summary>
/// <remarks>
/// <para>The SectionReinforcementProperties holds the information on the reinforcement properties of a structural member, in the specified section perpendicular to the member's longitudinal direction.
/// </para>
/// <para>HISTORY New entity in IFC2x Edition 2 Addendum 2.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcSectionReinforcementProperties : IfcPreDefinedProperties
{
    private IfcLengthMeasure longitudinalStartPosition;
    private IfcLengthMeasure longitudinalEndPosition;
    private IfcLengthMeasure transversePosition;
    private IfcReinforcingBarRoleEnum? reinforcementRole;
    private IfcSectionProperties sectionDefinition;
    private IfcCollection<IfcReinforcementBarProperties> crossSectionReinforcementDefinitions;

    /// <summary>
    /// Longitudinal position of the section with respect to the beginning of the member. May be omitted, if the section is not bound to a specific longitudinal position.
    /// </summary>
    [SchemaAttr]
    public IfcLengthMeasure LongitudinalStartPosition
    {
        get { return longitudinalStartPosition; }
        set { longitudinalStartPosition = value; }
    }

    /// <summary>
    /// Longitudinal position of a section with respect to the beginning of the member. Shall be omitted, if the section is not bound to a specific longitudinal position.
    /// </summary>
    [SchemaAttr]
    public IfcLengthMeasure LongitudinalEndPosition
    {
        get { return longitudinalEndPosition; }
        set { longitudinalEndPosition = value; }
    }

    /// <summary>
    /// Tangential position of the section with respect to the cross-section reference line. May be omitted, if the section is not bound to a specific tangential position.
    /// </summary>
    [SchemaAttr]
    public IfcLengthMeasure TransversePosition
    {
        get { return transversePosition; }
        set { transversePosition = value; }
    }

    /// <summary>
    /// Enumeration indicating the role of the reinforcing bars in the cross-section of the member.
    /// </summary>
    [SchemaAttr]
    public IfcReinforcingBarRoleEnum? ReinforcementRole
    {
        get { return reinforcementRole; }
        set { reinforcementRole = value; }
    }

    /// <summary>
    /// Supplementary geometric descriptions of this section.
    /// </summary>
    [SchemaAttr]
    public IfcSectionProperties SectionDefinition
    {
        get { return sectionDefinition; }
        set { sectionDefinition = value; }
    }

    /// <summary>
    /// Reinforcement definition of this section. The number of cross-section reinforcement definitions limits the occurrences of IfcStructuralsurfacereinforcement within this. The n-th IfcCrosssectionreinforcementDefinition defines the reinforcement properties of the n-th occurrences of IfcStructuralsurfacereinforcement.
    /// </summary>
    [SchemaAttr]
    [InverseProperty(ItemType = typeof(IfcReinforcementBarProperties))]
    public IfcCollection<IfcReinforcementBarProperties> CrossSectionReinforcementDefinitions
    {
        get { return crossSectionReinforcementDefinitions; }
        set { crossSectionReinforcementDefinitions = value; }
    }
}
