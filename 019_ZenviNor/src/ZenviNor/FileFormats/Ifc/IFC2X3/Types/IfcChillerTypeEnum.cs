namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcChillerTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcChillerTypeEnum
    {
        AIRCOOLED = 0,
        WATERCOOLED = 1,
        HEATRECOVERY = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
}
