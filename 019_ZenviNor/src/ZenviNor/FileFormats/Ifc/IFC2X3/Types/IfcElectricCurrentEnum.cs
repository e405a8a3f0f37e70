namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElectricCurrentEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricCurrentEnum
    {
        ALTERNATING = 0,
        DIRECT = 1,
        NOTDEFINED = 2,
    }
}
