namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGridTypeEnum4X3
    {
        IRREGULAR = 0,
        RADIAL = 1,
        RECTANGULAR = 2,
        TRIANGULAR = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }

}
