namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFacilityPartCommonTypeEnum
    {
        ABOVEGROUND,
        BELOWGROUND,
        JUNCTION,
        LEVELCROSSING,
        SEGMENT,
        SUBSTRUCTURE,
        SUPERSTRUCTURE,
        TERMINAL,
        USERDEFINED,
        NOTDEFINED
    }
}
