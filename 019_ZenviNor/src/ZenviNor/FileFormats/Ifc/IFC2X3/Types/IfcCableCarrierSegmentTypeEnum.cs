namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCableCarrierSegmentTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCableCarrierSegmentTypeEnum
    {
        CABLELADDERSEGMENT = 0,
        CABLETRAYSEGMENT = 1,
        CABLETRUNKINGSEGMENT = 2,
        CONDUITSEGMENT = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
}
