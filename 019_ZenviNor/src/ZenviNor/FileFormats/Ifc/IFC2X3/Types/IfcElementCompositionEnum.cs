namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElementCompositionEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElementCompositionEnum
    {
        COMPLEX = 0,
        ELEMENT = 1,
        PARTIAL = 2,
    }
}
