namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFootingTypeEnum4X3
    {
        CAISSON_FOUNDATION = 0,
        FOOTING_BEAM = 1,
        PAD_FOOTING = 2,
        PILE_CAP = 3,
        STRIP_FOOTING = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }

}
