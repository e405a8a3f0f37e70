namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcBoilerTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcBoilerTypeEnum
    {
        WATER = 0,
        STEAM = 1,
        USERDEFINED = 2,
        NOTDEFINED = 3,
    }
}
