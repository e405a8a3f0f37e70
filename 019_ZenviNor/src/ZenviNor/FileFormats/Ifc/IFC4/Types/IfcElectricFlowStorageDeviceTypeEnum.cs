using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricFlowStorageDeviceTypeEnum
    {
        BATTERY ,
        CAPACITORBANK ,
        HARMONICFILTER ,
        INDUCTORBANK ,
        UPS ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcElectricFlowStorageDeviceTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
