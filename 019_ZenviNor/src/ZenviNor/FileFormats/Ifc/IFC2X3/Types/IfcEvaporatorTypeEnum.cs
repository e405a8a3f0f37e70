namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcEvaporatorTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcEvaporatorTypeEnum
    {
        DIRECTEXPANSIONSHELLANDTUBE = 0,
        DIRECTEXPANSIONTUBEINTUBE = 1,
        DIRECTEXPANSIONBRAZEDPLATE = 2,
        FLOODEDSHELLANDTUBE = 3,
        SHELLANDCOIL = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
}
