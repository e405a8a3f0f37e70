namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcChangeActionEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcChangeActionEnum
    {
        NOCHANGE = 0,
        MODIFIED = 1,
        ADDED = 2,
        DELETED = 3,
        MODIFIEDADDED = 4,
        MODIFIEDDELETED = 5,
    }
}
