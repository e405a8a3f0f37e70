namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSectionProperties Class
/// </summary>
/// <remarks>
/// <para>This entity assigns information on the section type of structural curve members or curve elements.
/// </para>
/// <para>HISTORY New entity in IFC2x2 Addendum 2.
/// </para>
/// <para><b>ISSUE</b> This entity does not stringently enforce a type. As written, its potential <code>StructuralSectionType</code> options are almost as many as entity types in the schema. Consider converting to subtype structure or adding subtype structures. </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcSectionProperties : IfcPreDefinedProperties
{
    private IfcSectionTypeEnum? sectionType;
    private IfcProfileDef startProfile;
    private IfcProfileDef endProfile;

    /// <summary>
    /// Section type of the curve member or curve
    /// </summary>
    [SchemaAttr]
    public IfcSectionTypeEnum? SectionType
    {
        get { return sectionType; }
        set { sectionType = value; }
    }

    /// <summary>
    /// Profile of the start point of the  curve member or curve (or whole cross-section, if not variable)
    /// </summary>
    [SchemaAttr]
    public IfcProfileDef StartProfile
    {
        get { return startProfile; }
        set { startProfile = value; }
    }

    /// <summary>
    /// Optional profile of the end point of the  curve member or curve in case of a variable cross-section. Shall be omitted, if not variable.
    /// </summary>
    [SchemaAttr]
    public IfcProfileDef EndProfile
    {
        get { return endProfile; }
        set { endProfile = value; }
    }
}
