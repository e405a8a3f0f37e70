namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the possible types for an <c>IfcCovering</c>.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcCoveringTypeEnum4
{
    CEILING,
    FLOORING,
    CLADDING,
    ROOFING,
    MOLDING,
    SKIRTINGBOARD,
    INSULATION,
    MEMBRANE,
    SLEEVING,
    WRAPPING,
    USERDEFINED,
    NOTDEFINED
}
