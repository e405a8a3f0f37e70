namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcDistributionChamberElementTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDistributionChamberElementTypeEnum
    {
        FORMEDDUCT = 0,
        INSPECTIONCHAMBER = 1,
        INSPECTIONPIT = 2,
        MANHOLE = 3,
        METERCHAMBER = 4,
        SUMP = 5,
        TRENCH = 6,
        VALVECHAMBER = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9,
    }
}
