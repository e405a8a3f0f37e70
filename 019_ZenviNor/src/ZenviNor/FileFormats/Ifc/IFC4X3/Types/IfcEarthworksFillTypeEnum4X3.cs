namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcEarthworksFillTypeEnum4X3
    {
        BACKFILL = 0,
        COUNTERWEIGHT = 1,
        EMBANKMENT = 2,
        SLOPEFILL = 3,
        SUBGRADE = 4,
        SUBGRADEBED = 5,
        TRANSITIONSECTION = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }

}
