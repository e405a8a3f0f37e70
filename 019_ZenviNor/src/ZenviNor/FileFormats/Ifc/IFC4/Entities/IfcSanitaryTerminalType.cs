namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSanitaryTerminalType Class
/// </summary>
/// <remarks>
/// <para>Identifies the predefined types of a sanitary terminal from which the type required may be set.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcSanitaryTerminalType : IfcFlowTerminalType
{
    private IfcSanitaryTerminalTypeEnum? predefinedType;

    /// <summary>
    /// Identifies the predefined types of a sanitary terminal element from which the type required may be set.
    /// </summary>
    /// <remarks>
    /// <para>If <code>PredefinedType = USERDEFINED</code> then the attribute <code>ElementType</code> shall be given. In case the type is given by a string the attribute <code>ElementType</code> might be provided to allow for sub-typing. T
    /// </para>
    /// </remarks>
    [SchemaAttr]
    public IfcSanitaryTerminalTypeEnum? PredefinedType
    {
        get { return predefinedType; }
        set { predefinedType = value; }
    }
}
