namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcBenchmarkEnum2X3
    {
        GREATERTHAN = 0,
        GREATERTHANOREQUALTO = 1,
        LESSTHAN = 2,
        LESSTHANOREQUALTO = 3,
        EQUALTO = 4,
        NOTEQUALTO = 5
    }
}
