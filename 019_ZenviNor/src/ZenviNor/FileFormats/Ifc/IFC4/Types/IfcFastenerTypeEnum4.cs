namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the possible types for an <c>IfcFastener</c>.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcFastenerTypeEnum4
{
    GLUE,
    MORTAR,
    WELD,
    USERDEFINED,
    NOTDEFINED
}
