namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFastenerTypeEnum4X3
    {
        GLUE = 0,
        MORTAR = 1,
        WELD = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }

}
