namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisible(false)]
public enum IfcBuildingElementProxyTypeEnum4X3
{
    COMPLEX,
    ELEMENT,
    PARTIAL,
    PROVISIONFORSPACE,
    PROVISIONFORVOID,
    USERDEFINED,
    NOTDEFINED
}
