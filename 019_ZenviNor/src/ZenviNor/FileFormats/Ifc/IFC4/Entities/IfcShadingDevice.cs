namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcShadingDevice Clas
/// </summary>
/// <remarks>
/// <para>A <strong>IfcShadingDevice</strong> is an element that provides solar shading for openings. It may be an independent construction/building element assistance, or it may be attached to a <code>IfcWallStandardCase</code> or <code>IfcSlab</code>.
/// </para>
/// <para>NOTE Originally introduced for IFC Release 2x3 Technical Corrigendum 1.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcShadingDevice : IfcBuildingElement
{
    private IfcShadingDeviceTypeEnum? predefinedType;

    /// <summary>
    /// Simple item of information about the nature of the building element composite as a whole.
    /// </summary>
    /// <remarks>
    /// <para>Note that this information constitutes a guide and that users may define their own agreed use of this information using the different property set definitions. It is also recognized that a composite element may comprise multiple occurrences.
    /// </para>
    /// </remarks>
    [SchemaAttr]
    public IfcShadingDeviceTypeEnum? PredefinedType
    {
        get { return predefinedType; }
        set { predefinedType = value; }
    }
}
