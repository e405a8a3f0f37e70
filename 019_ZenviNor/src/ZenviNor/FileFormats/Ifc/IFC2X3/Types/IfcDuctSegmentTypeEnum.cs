namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDuctSegmentTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDuctSegmentTypeEnum
    {
        RIGIDSEGMENT = 0,
        FLEXIBLESEGMENT = 1,
        USERDEFINED = 2,
        NOTDEFINED = 3,
    }
}
