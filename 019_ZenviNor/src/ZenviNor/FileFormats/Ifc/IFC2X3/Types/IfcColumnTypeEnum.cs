namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcColumnTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcColumnTypeEnum
    {
        COLUMN = 0,
        USERDEFINED = 1,
        NOTDEFINED = 2,
    }
}
