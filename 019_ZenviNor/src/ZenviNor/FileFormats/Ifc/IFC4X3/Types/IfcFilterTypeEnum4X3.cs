namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFilterTypeEnum4X3
    {
        AIRPARTICLEFILTER = 0,
        COMPRESSEDAIRFILTER = 1,
        ODORFILTER = 2,
        OILFILTER = 3,
        STRAINER = 4,
        WATERFILTER = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }

}
