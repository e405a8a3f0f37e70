namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCoveringTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCoveringTypeEnum
    {
        CEILING = 0,
        FLOORING = 1,
        CLADDING = 2,
        ROOFING = 3,
        INSULATION = 4,
        MEMBRANE = 5,
        SLEEVING = 6,
        WRAPPING = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9,
    }
}
