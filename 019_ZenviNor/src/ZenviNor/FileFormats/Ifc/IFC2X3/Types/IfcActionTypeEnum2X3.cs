namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcActionTypeEnum2X3
    {
        PERMANENT_G = 0,
        VARIABLE_Q = 1,
        EXTRAORDINARY_A = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
