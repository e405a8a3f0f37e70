namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFireSuppressionTerminalTypeEnum4X3
    {
        BREECHINGINLET = 0,
        FIREHYDRANT = 1,
        FIREMONITOR = 2,
        HOSEREEL = 3,
        SPRINKLER = 4,
        SPRINKLERDEFLECTOR = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7,
    }

}
