namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCooledBeamTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCooledBeamTypeEnum
    {
        ACTIVE = 0,
        PASSIVE = 1,
        USERDEFINED = 2,
        NOTDEFINED = 3,
    }
}
