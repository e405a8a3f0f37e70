namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcEnergySequenceEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEnergySequenceEnum
    {
        PRIMARY = 0,
        SECONDARY = 1,
        TERTIARY = 2,
        AUXILIARY = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }
}
