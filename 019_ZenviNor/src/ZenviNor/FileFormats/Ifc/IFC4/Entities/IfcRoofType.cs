namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcRoofType Class
/// </summary>
/// <remarks>
/// <para>Device type object that defines the assembly of elements that provide the enclosure of a building or structure within its exterior boundaries.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcRoofType : IfcBuildingElementType
{
    private IfcRoofTypeEnum? predefinedType;

    /// <summary>
    /// Identifies the predefined types of a roof element from which the type required may be set.
    /// </summary>
    /// <remarks>
    /// <para>If <code>PredefinedType = USERDEFINED</code> then the attribute <code>ElementType</code> shall be given. In case the type is given by a string the attribute <code>ElementType</code> might be provided to allow for sub-typing. T
    /// </para>
    /// </remarks>
    [SchemaAttr]
    public IfcRoofTypeEnum? PredefinedType
    {
        get { return predefinedType; }
        set { predefinedType = value; }
    }
}
