namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcBenchmarkEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBenchmarkEnum
    {
        GREATERTHAN = 0,
        GREATERTHANOREQUALTO = 1,
        LESSTHAN = 2,
        LESSTHANOREQUALTO = 3,
        EQUALTO = 4,
        NOTEQUALTO = 5,
    }
}
