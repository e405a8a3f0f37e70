namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the possible types for an <c>IfcCondenser</c>.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcCondenserTypeEnum4
{
    AIRCOOLED,
    EVAPORATIVECOOLED,
    WATERCOOLED,
    WATERCOOLEDBRAZEDPLATE,
    WATERCOOLEDSHELLCOIL,
    WATERCOOLEDSHELLTUBE,
    WATERCOOLEDTUBEINTUBE,
    USERDEFINED,
    NOTDEFINED
}
