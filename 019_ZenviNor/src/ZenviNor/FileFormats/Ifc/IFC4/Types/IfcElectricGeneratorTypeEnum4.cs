namespace ZenviNor.FileFormats.Ifc.IFC4.Types;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

/// <summary>Defines the type of generator.</summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public enum IfcElectricGeneratorTypeEnum4
{
    CHP,
    ENGINEGENERATOR,
    STANDALONE,
    USERDEFINED,
    NOTDEFINED
}
