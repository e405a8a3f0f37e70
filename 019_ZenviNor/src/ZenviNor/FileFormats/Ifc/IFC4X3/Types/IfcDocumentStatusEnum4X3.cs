namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDocumentStatusEnum4X3
    {
        DRAFT = 0,
        FINAL = 1,
        FINALDRAFT = 2,
        REVISION = 3,
        NOTDEFINED = 4,
    }

}
