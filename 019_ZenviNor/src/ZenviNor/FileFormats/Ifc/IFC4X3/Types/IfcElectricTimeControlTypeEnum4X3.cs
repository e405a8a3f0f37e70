namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElectricTimeControlTypeEnum4X3
    {
        RELAY = 0,
        TIMECLOCK = 1,
        TIMEDELAY = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4,
    }

}
