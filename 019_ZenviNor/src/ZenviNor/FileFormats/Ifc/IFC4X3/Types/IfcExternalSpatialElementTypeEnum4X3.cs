namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcExternalSpatialElementTypeEnum4X3
    {
        EXTERNAL = 0,
        EXTERNAL_EARTH = 1,
        EXTERNAL_FIRE = 2,
        EXTERNAL_WATER = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }

}
