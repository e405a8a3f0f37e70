namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcUnitaryControlElementTypeEnum
    {
        ALARMPANEL,
        CONTROLPANEL,
        GASDETECTIONPANEL,
        INDICATORPANEL,
        MIMICPANEL,
        HUMIDISTAT,
        THERMOSTAT,
        WEATHERSTATION,
        USERDEFINED,
        NOTDEFINED,
    }
}
