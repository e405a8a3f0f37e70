namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Provides the possible predefined engine types.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcEngineTypeEnum4
{
    EXTERNALCOMBUSTION,
    INTERNALCOMBUSTION,
    USERDEFINED,
    NOTDEFINED
}
