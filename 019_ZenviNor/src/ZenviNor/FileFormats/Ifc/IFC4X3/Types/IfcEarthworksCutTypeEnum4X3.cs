namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcEarthworksCutTypeEnum4X3
    {
        BASE_EXCAVATION = 0,
        CUT = 1,
        DREDGING = 2,
        EXCAVATION = 3,
        OVEREXCAVATION = 4,
        PAVEMENTMILLING = 5,
        STEPEXCAVATION = 6,
        TOPSOILREMOVAL = 7,
        TRENCH = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10,
    }

}
