namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDuctSegmentTypeEnum4X3
    {
        FLEXIBLESEGMENT = 0,
        RIGIDSEGMENT = 1,
        USERDEFINED = 2,
        NOTDEFINED = 3,
    }

}
