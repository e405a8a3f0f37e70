namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElectricMotorTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricMotorTypeEnum
    {
        DC = 0,
        INDUCTION = 1,
        POLYPHASE = 2,
        RELUCTANCESYNCHRONOUS = 3,
        SYNCHRONOUS = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
}
