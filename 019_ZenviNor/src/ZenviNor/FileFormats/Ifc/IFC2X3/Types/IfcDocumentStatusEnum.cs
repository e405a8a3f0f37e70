namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDocumentStatusEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDocumentStatusEnum
    {
        DRAFT = 0,
        FINALDRAFT = 1,
        FINAL = 2,
        REVISION = 3,
        NOTDEFINED = 4,
    }
}
