namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcFlowMeterTypeEnum4X3
    {
        ENERGYMETER = 0,
        GASMETER = 1,
        OILMETER = 2,
        WATERMETER = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5,
    }

}
