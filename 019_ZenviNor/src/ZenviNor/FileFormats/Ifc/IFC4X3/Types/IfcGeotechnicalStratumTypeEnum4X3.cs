namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGeotechnicalStratumTypeEnum4X3
    {
        SOLID = 0,
        VOID = 1,
        WATER = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }

}
