namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElectricDistributionPointFunctionEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricDistributionPointFunctionEnum
    {
        ALARMPANEL = 0,
        CONSUMERUNIT = 1,
        CONTROLPANEL = 2,
        DISTRIBUTIONBOARD = 3,
        GASDETECTORPANEL = 4,
        INDICATORPANEL = 5,
        MIMICPANEL = 6,
        MOTORCONTROLCENTRE = 7,
        SWITCHBOARD = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10,
    }
}
