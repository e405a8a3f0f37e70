namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEarthworksCutTypeEnum
    {
        BASE_EXCAVATION,
        CUT,
        DREDGING,
        EXCAVATION,
        OVEREXCAVATION,
        PAVEMENTMILLING,
        STEPEXCAVATION,
        TOPSOILREMOVAL,
        TRENCH,
        USERDEFINED,
        NOTDEFINED
    }
}
