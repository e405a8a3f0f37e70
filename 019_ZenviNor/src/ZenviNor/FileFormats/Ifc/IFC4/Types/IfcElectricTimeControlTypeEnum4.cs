namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Describes the possible types of instances of IfcElectricTimeControl.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcElectricTimeControlTypeEnum4
{
    TIMECLOCK,
    TIMEDELAY,
    RELAY,
    USERDEFINED,
    NOTDEFINED
}
