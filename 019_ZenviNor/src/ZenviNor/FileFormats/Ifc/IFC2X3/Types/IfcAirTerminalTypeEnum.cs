namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcAirTerminalTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcAirTerminalTypeEnum
    {
        GRILLE = 0,
        REGISTER = 1,
        DIFFUSER = 2,
        EYEBALL = 3,
        IRIS = 4,
        LINEARGRILLE = 5,
        LINEARDIFFUSER = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8,
    }
}
