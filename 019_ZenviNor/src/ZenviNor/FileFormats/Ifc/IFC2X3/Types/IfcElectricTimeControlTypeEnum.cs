namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElectricTimeControlTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricTimeControlTypeEnum
    {
        TIMECLOCK = 0,
        TIMEDELAY = 1,
        RELAY = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
}
