namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAirTerminalTypeEnum2X3
    {
        GRILLE = 0,
        REGISTER = 1,
        DIFFUSER = 2,
        EYEBALL = 3,
        IRIS = 4,
        LINEARGRILLE = 5,
        LINEARDIFFUSER = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8
    }
}
