namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcBeamTypeEnum2X3
    {
        BEAM = 0,
        JOIST = 1,
        LINTEL = 2,
        T_BEAM = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
