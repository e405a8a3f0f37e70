namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDataOriginEnum4X3
    {
        MEASURED = 0,
        PREDICTED = 1,
        SIMULATED = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }

}
