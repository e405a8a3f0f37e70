namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSensorType Class
/// </summary>
/// <remarks>
/// <para>Identifies the predefined types of a sensor from which the type required may be set.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcSensorType : IfcDistributionControlElementType
{
    private IfcSensorTypeEnum? predefinedType;

    /// <summary>
    /// Identifies the predefined types of a sensor element from which the type required may be set.
    /// </summary>
    /// <remarks>
    /// <para>If <code>PredefinedType = USERDEFINED</code> then the attribute <code>ElementType</code> shall be given. In case the type is given by a string the attribute <code>ElementType</code> might be provided to allow for sub-typing. T
    /// </para>
    /// </remarks>
    [SchemaAttr]
    public IfcSensorTypeEnum? PredefinedType
    {
        get { return predefinedType; }
        set { predefinedType = value; }
    }
}
