namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFacilityPartCommonTypeEnum4X3
    {
        ABOVEGROUND = 0,
        BELOWGROUND = 1,
        JUNCTION = 2,
        LEVELCROSSING = 3,
        SEGMENT = 4,
        SUBSTRUCTURE = 5,
        SUPERSTRUCTURE = 6,
        TERMINAL = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9,
    }

}
