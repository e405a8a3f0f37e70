namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcFilterTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFilterTypeEnum
    {
        AIRPARTICLEFILTER = 0,
        ODORFILTER = 1,
        OILFILTER = 2,
        STRAINER = 3,
        WATERFILTER = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
}
