namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGeographicElementTypeEnum4X3
    {
        SOIL_BORING_POINT = 0,
        TERRAIN = 1,
        VEGETATION = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }

}
