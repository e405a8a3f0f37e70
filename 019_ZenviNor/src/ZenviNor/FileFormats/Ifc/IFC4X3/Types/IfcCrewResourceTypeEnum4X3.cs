namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcCrewResourceTypeEnum4X3
{
    OFFICE,
    SITE,
    USERDEFINED,
    NOTDEFINED
}
