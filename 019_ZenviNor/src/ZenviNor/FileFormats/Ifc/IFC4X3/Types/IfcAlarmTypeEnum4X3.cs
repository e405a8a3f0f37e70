namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcAlarmTypeEnum4X3
{
    BELL,
    BREAKGLASSBUTTON,
    LIGHT,
    MANUALPULLBOX,
    RAILWAYCROCODILE,
    RAILWAYDETONATOR,
    SIREN,
    WHISTLE,
    USERDEFINED,
    NOTDEFINED
}
