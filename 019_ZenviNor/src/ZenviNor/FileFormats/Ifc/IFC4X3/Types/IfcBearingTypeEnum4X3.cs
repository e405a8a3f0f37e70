namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcBearingTypeEnum4X3
{
    CYLINDRICAL,
    DISK,
    ELASTOMERIC,
    GUIDE,
    POT,
    ROCKER,
    ROLLER,
    SPHERICAL,
    USERDEFINED,
    NOTDEFINED
}
