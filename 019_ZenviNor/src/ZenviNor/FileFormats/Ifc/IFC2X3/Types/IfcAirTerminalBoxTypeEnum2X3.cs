namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcAirTerminalBoxTypeEnum2X3
    {
        CONSTANTFLOW = 0,
        VARIABLEFLOWPRESSUREDEPENDANT = 1,
        VARIABLEFLOWPRESSUREINDEPENDANT = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
