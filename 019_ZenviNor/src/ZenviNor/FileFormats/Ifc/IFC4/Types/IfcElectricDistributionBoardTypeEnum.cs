using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcElectricDistributionBoardTypeEnum
    {
        CONSUMERUNIT ,
        DISTRIBUTIONBOARD ,
        MOTORCONTROLCENTRE ,
        SWITCHBOARD ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcElectricDistributionBoardTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
