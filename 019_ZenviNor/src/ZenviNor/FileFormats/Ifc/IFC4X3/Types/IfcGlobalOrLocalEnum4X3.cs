namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcGlobalOrLocalEnum4X3
    {
        GLOBAL_COORDS = 0,
        LOCAL_COORDS = 1,
    }

}
