namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcBuiltSystemTypeEnum4X3
{
    EROSIONPREVENTION,
    FENESTRATION,
    FOUNDATION,
    LOADBEARING,
    MOORING,
    OUTERSHELL,
    PRESTRESSING,
    RAILWAYLINE,
    RAILWAYTRACK,
    REINFORCING,
    SHADING,
    TRACKCIRCUIT,
    TRANSPORT,
    USERDEFINED,
    NOTDEFINED
}
