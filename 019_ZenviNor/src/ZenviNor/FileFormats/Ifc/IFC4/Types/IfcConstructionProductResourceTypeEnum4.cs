namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the possible types of an <c>IfcConstructionProductResource</c>.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcConstructionProductResourceTypeEnum4
{
    ASSEMBLY,
    FORMWORK,
    USERDEFINED,
    NOTDEFINED
}
