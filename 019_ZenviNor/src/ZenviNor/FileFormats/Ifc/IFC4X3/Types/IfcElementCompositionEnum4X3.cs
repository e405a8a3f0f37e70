namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElementCompositionEnum4X3
    {
        COMPLEX = 0,
        ELEMENT = 1,
        PARTIAL = 2,
    }

}
