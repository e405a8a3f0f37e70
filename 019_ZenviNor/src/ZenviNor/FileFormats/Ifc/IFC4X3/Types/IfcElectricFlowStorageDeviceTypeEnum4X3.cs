namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum IfcElectricFlowStorageDeviceTypeEnum4X3
    {
        BATTERY = 0,
        CAPACITOR = 1,
        CAPACITORBANK = 2,
        COMPENSATOR = 3,
        HARMONICFILTER = 4,
        INDUCTOR = 5,
        INDUCTORBANK = 6,
        RECHARGER = 7,
        UPS = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10,
    }

}
