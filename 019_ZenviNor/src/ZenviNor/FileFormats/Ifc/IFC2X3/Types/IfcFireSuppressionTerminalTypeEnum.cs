namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcFireSuppressionTerminalTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFireSuppressionTerminalTypeEnum
    {
        BREECHINGINLET = 0,
        FIREHYDRANT = 1,
        HOSEREEL = 2,
        SPRINKLER = 3,
        SPRINKLERDEFLECTOR = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
}
