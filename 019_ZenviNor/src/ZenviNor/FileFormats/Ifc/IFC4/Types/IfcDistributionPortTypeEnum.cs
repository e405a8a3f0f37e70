using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcDistributionPortTypeEnum
    {
        CABLE ,
        CABLECARRIER ,
        DUCT ,
        PIPE ,
        USERDEFINED ,
        NOTDEFINED ,
    } //--enum IfcDistributionPortTypeEnum
} // end of namespace ZenviNor.FileFormats.Ifc.IFC4.Types
