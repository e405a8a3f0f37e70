namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Representation of IfcElectricFlowStorageDeviceTypeEnum entity.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricFlowStorageDeviceTypeEnum
    {
        BATTERY = 0,
        CAPACITORBANK = 1,
        HARMONICFILTER = 2,
        INDUCTORBANK = 3,
        UPS = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6,
    }
}
