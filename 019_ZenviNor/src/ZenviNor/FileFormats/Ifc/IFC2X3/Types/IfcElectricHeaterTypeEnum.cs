namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElectricHeaterTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricHeaterTypeEnum
    {
        ELECTRICPOINTHEATER = 0,
        ELECTRICCABLEHEATER = 1,
        ELECTRICMATHEATER = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
}
