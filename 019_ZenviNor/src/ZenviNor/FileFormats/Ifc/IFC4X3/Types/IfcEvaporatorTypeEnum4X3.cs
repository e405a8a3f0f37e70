namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcEvaporatorTypeEnum4X3
    {
        DIRECTEXPANSION = 0,
        DIRECTEXPANSIONBRAZEDPLATE = 1,
        DIRECTEXPANSIONSHELLANDTUBE = 2,
        DIRECTEXPANSIONTUBEINTUBE = 3,
        FLOODEDSHELLANDTUBE = 4,
        SHELLANDCOIL = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }

}
