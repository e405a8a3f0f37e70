namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCableSegmentTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCableSegmentTypeEnum
    {
        CABLESEGMENT = 0,
        CONDUCTORSEGMENT = 1,
        USERDEFINED = 2,
        NOTDEFINED = 3,
    }
}
