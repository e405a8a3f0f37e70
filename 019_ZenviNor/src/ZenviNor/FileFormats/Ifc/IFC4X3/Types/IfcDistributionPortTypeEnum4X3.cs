namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcDistributionPortTypeEnum4X3
    {
        CABLE = 0,
        CABLECARRIER = 1,
        DUCT = 2,
        PIPE = 3,
        WIRELESS = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }

}
