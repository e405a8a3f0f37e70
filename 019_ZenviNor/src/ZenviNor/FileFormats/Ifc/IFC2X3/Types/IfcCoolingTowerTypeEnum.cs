namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcCoolingTowerTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcCoolingTowerTypeEnum
    {
        NATURALDRAFT = 0,
        MECHANICALINDUCEDDRAFT = 1,
        MECHANICALFORCEDDRAFT = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }
}
