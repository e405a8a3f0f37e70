namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcConnectionTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcConnectionTypeEnum
    {
        ATPATH = 0,
        ATSTART = 1,
        ATEND = 2,
        NOTDEFINED = 3,
    }
}
