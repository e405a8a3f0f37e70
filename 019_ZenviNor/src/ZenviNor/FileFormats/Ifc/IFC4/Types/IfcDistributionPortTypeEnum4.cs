namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Describes the type the distribution port.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcDistributionPortTypeEnum4
{
    CABLE,
    CABLECARRIER,
    DUCT,
    PIPE,
    USERDEFINED,
    NOTDEFINED
}
