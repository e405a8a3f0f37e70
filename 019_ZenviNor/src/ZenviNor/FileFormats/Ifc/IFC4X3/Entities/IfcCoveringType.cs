namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


/// <summary>
/// Defines a type of which identifies predefined types of a covering from which the type required may be set.
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcCoveringType : IfcBuiltElementType
{
    /// <summary>
    /// Identifies predefined types of a covering from which thetype required may be set.
    /// </summary>
    [zkb]
    public IfcCoveringTypeEnum? PredefinedType { get; set; }

}
